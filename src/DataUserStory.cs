/*
 * Manages the user's idiom story records in sz_user_story, joined with the sz_story catalog for
 * name, pinyin, download resource and sort order. Along with the read and mark-as-viewed calls, it
 * tracks server sync through the is_already_syn column. GetUnSynUserStoryList returns rows still
 * at 0, UpdateUserStoryAlreadySyn sets them to 1, and AddStoryList inserts rows restored from the
 * server that are already at 1. Each statement goes through SQLiteManager.Instance.ToDatabase, and
 * most methods close the connection before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using UnityEngine;
using Mono.Data.Sqlite;

public class DataUserStory
{
    /// <summary>
    /// Has nothing to set up, since every other member is static.
    /// </summary>
    public DataUserStory() { }

    /// <summary>
    /// 获取用户成语故事列表
    /// </summary>
    /// <returns></returns>
    public static List<SzUserStory> GetUserStoryList()
    {
        // Returns entries in the catalog's sort order, or null when the user has none or the query
        // fails. StoryId is left at its default; the story id is available as Story.Id.
        try
        {
            long user_id = DataUserInfo.GetUserId();
            string sql = "select s.id, s.name, s.pingyin, s.res_download, s.sort, us.user_id, us.story_id, us.operation from sz_user_story as us inner join sz_story as s on us.story_id = s.id where us.user_id=" + user_id + " order by s.sort asc;";
            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            List<SzUserStory> slist = new List<SzUserStory>();
            do
            {
                SzUserStory story = new SzUserStory();
                story.UserId = reader.GetInt64(5);
                story.Operation = reader.GetInt32(7);
                SzStory item = new SzStory();
                item.Id = reader.GetInt32(0);
                item.Name = reader.GetString(1);
                item.Pingyin = reader.GetString(2);
                item.ResDownload = reader.GetString(3);
                item.Sort = reader.GetInt32(4);
                story.Story = item;
                slist.Add(story);
            } while (reader.Read());
            SQLiteManager.Instance.Close();
            return slist;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex, false);
        }
        return null;
    }

    /// <summary>
    /// 查询已翻看过的故事数量
    /// </summary>
    /// <returns></returns>
    public static int GetViewStoryCount(long userId)
    {
        // Counts this user's viewed stories (operation 1). Returns -1 when no row comes back, and
        // with no try block here a query exception reaches the caller.
        SqliteDataReader reader = SQLiteManager.Instance.ToDatabase("select count(id) from sz_user_story where operation=1" + " and user_id = " + userId + ";");
        if (reader == null || !reader.Read())
        {
            return -1;
        }
        int n = reader.GetInt32(0);
        SQLiteManager.Instance.Close();
        return n;
    }

    /// <summary>
    /// 设置用户已查看某个故事
    /// </summary>
    /// <param name="storyId"></param>
    /// <returns></returns>
    public static bool SetStoryStatus(int storyId)
    {
        try
        {
            long user_id = DataUserInfo.GetUserId();
            // Marks the story as viewed for the current user; true only means the update ran
            // without an exception.
            string sql = "update sz_user_story set operation = 1 where story_id = " + storyId + " and user_id = " + user_id + ";";
            SQLiteManager.Instance.ToDatabase(sql);
            SQLiteManager.Instance.Close();
            return true;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex, false);
        }
        return false;
    }

    /// <summary>
    /// 查询指定故事的已查看状态
    /// </summary>
    /// <param name="storyId"></param>
    /// <returns></returns>
    public static SzUserStory GetUserStory(int storyId)
    {
        try
        {
            long user_id = DataUserInfo.GetUserId();
            // The left join keeps the user row even when no catalog row matches it.
            string sql = "select s.id, s.name, s.pingyin, s.res_download, s.sort, us.user_id, us.story_id, us.operation from sz_user_story us left join  sz_story s on us.story_id=s.id where story_id = " + storyId + " and user_id = " + user_id + ";";
            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);

            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            SzUserStory story = new SzUserStory();
            // When several rows match, each pass overwrites the same object, so the last row read
            // is the one returned.
            do
            {
                story.UserId = reader.GetInt64(5);
                story.Operation = reader.GetInt32(7);
                SzStory item = new SzStory();
                item.Id = reader.GetInt32(0);
                item.Name = reader.GetString(1);
                item.Pingyin = reader.GetString(2);
                item.ResDownload = reader.GetString(3);
                item.Sort = reader.GetInt32(4);
                story.Story = item;
            } while (reader.Read());
            SQLiteManager.Instance.Close();
            return story;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex, false);
        }
        return null;
    }

    /// <summary>
    /// 查询还没有同服务器同步过的用户故事列表
    /// </summary>
    /// <returns></returns>
    public static List<SzUserStory> GetUnSynUserStoryList()
    {
        try
        {
            long user_id = DataUserInfo.GetUserId();
            // Returns an empty list when every row is already synced, and null only when an
            // exception was caught and logged.
            string sql = "select story_id,operation from sz_user_story where is_already_syn = 0 and user_id =" + user_id;
            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
            List<SzUserStory> list = new List<SzUserStory>();
            if (reader.Read())
            {
                do
                {
                    SzUserStory story = new SzUserStory();
                    // StoryId and operation are copied to the result.
                    story.StoryId = reader.GetInt32(0);
                    story.Operation = reader.GetInt32(1);
                    list.Add(story);
                } while (reader.Read());
            }
            SQLiteManager.Instance.Close();
            return list;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex, false);
        }
        return null;
    }


    /// <summary>
    /// 把所有没有同步语服务器的故事数据更新为已经同服务器同步过
    /// </summary>
    /// <returns></returns>
    public static bool UpdateUserStoryAlreadySyn()
    {
        try
        {
            long user_id = DataUserInfo.GetUserId();
            // Marks the rows that GetUnSynUserStoryList reports, so calling this before that list
            // is read leaves nothing to report; rows added at 0 between the two calls are marked
            // as well.
            string sql = "update sz_user_story set is_already_syn = 1 where is_already_syn = 0 and user_id =" + user_id;
            SQLiteManager.Instance.ToDatabase(sql);
            SQLiteManager.Instance.Close();
            return true;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex, false);
        }
        return false;
    }


    /// <summary>
    /// 删除用户所有成语故事数据
    /// </summary>
    /// <returns></returns>
    public static bool deleteUserStoryList()
    {
        try
        {
            // Deletes the rows of all users, not only the current one.
            string sql = "delete from sz_user_story;";
            Debug.Log("清除成语故事数据：" + sql);
            SQLiteManager.Instance.ToDatabase(sql);
            return true;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex, false);
        }
        return false;
    }
    /// <summary>
    /// 批量新增用户成语故事
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static bool AddStoryList(List<SzUserStory> list)
    {
        try
        {
            // A null list throws on list.Count, which is caught, logged and gives false.
            long user_id = DataUserInfo.GetUserId();
            for (int i = 0; i < list.Count; i++)
            {
                SzUserStory story = list[i];
                // is_already_syn is written as 1 because these rows come from the server, so
                // GetUnSynUserStoryList will not send them back; the current user id is used
                // rather than one held by the entry.
                string sql = "insert into sz_user_story(user_id, story_id, operation,is_already_syn) values(" + user_id + ", " + story.StoryId + ", " + story.Operation + ", 1);";
                SQLiteManager.Instance.ToDatabase(sql);
            }
            Debug.Log("用户重新登录后把服务器端的《成语故事数据》写入本地数据库");
            return true;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex, false);
        }
        return false;
    }

}
