/*
 * Loads the text segments of one story from sz_story_content. It returns them as SzStoryContent
 * items sorted by their index column, or null when none exist or the query fails.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataStoryContent {

    public DataStoryContent()
    {
    }
    /// <summary>
    /// 通过故事id获取故事列表
    /// </summary>
    /// <returns></returns>
    public static List<SzStoryContent> GetStoryContent(int storyId)
    {
        try
        {
            // index is wrapped in backticks because it is an SQL keyword. Ordering by it ascending
            // returns segments with indexes 3, 1, 2 as 1, 2, 3.
            string sql = "select id,`index`,story_id,content from sz_story_content where story_id = " + storyId + " order by `index` asc; ;";

            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);

            // A story with no segments gives null rather than an empty list.
            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }

            List<SzStoryContent> lstRtnStories = new List<SzStoryContent>();
            do
            {
                SzStoryContent szStoryContent = new SzStoryContent();
                szStoryContent.Id = reader.GetInt32(0);
                szStoryContent.Index = reader.GetInt32(1);
                szStoryContent.StoryId = reader.GetInt32(2);
                szStoryContent.Content = reader.GetString(3);
                lstRtnStories.Add(szStoryContent);
            } while (reader.Read());

            SQLiteManager.Instance.Close();

            return lstRtnStories;

        }
        catch (Exception e)
        {
            // Errors are logged and not rethrown, so the caller only sees null.
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
        return null;
    }

}
