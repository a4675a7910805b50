/*
 * Manages the current user's shenhua records in sz_user_shenhua, joined with the sz_shenhua
 * catalog for name, url and sort order. Reads build SzUserShenHua objects that hold a nested
 * SzShenHua. Writes set the operation flag that marks an entry as viewed. The bulk delete and
 * insert reload the table from server data after login, and BindingUser moves rows kept under user
 * id 0 to a real user id. Every statement goes through SQLiteManager.Instance.ToDatabase, and most
 * methods close the connection before returning.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using UnityEngine;
using Mono.Data.Sqlite;

public class DataUserShenHua
{
    /// <summary>
    /// 获取用户神话列表
    /// </summary>
    /// <returns></returns>
    public static List<SzUserShenHua> GetUserShenHuaList()
    {
        // Returns entries in the catalog's sort order, or null when the user has none or the query
        // fails.
        try
        {
            long user_id = DataUserInfo.GetUserId();
            string sql = "select s.id,s.name,s.url,s.sort, us.user_id, us.operation from sz_user_shenhua as us inner join sz_shenhua as s on us.shenhua_id = s.id where us.user_id = " + user_id + " order by s.sort asc;";
            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            List<SzUserShenHua> slist = new List<SzUserShenHua>();
            do
            {
                SzUserShenHua shenhua = new SzUserShenHua();
                shenhua.UserId = reader.GetInt64(4);
                shenhua.Operation = reader.GetInt32(5);
                // ShenhuaId comes from s.id, which the join makes equal to us.shenhua_id.
                shenhua.ShenhuaId = reader.GetInt32(0);
                SzShenHua item = new SzShenHua();
                item.Id = reader.GetInt32(0);
                item.Name = reader.GetString(1);
                item.Url = reader.GetString(2);
                item.Sort = reader.GetInt32(3);
                shenhua.ShenHua = item;
                slist.Add(shenhua);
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
    /// 用户绑定后把游客的神话数据绑定
    /// </summary>
    /// <param name="userId"></param>
    /// <returns></returns>
    public static bool BindingUser(long userId)
    {
        try
        {
            // Changes only rows with user_id 0, so rows already owned by a user stay as they are;
            // true means the statement ran, not that any row matched.
            string sql = "update sz_user_shenhua set user_id =" + userId + " where user_id = 0";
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
    /// 查询用户指定神话
    /// </summary>
    /// <param name="shenHuaId"></param>
    /// <returns></returns>
    public static SzUserShenHua GetUserShenHua(int shenHuaId)
    {
        try
        {
            long user_id = DataUserInfo.GetUserId();
            // Operation is read from the user row; the catalog details come from a second lookup
            // afterwards.
            string sql = "select user_id, operation from sz_user_shenhua where shenhua_id = " + shenHuaId + " and user_id = " + user_id + ";";
            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            SzUserShenHua sus = new SzUserShenHua();
            sus.UserId = reader.GetInt64(0);
            sus.Operation = reader.GetInt32(1);
            sus.ShenHua = new SzShenHua();
            // The connection is closed before DataShenHua.GetShenHuaByID runs, and its result
            // replaces the empty SzShenHua assigned just above.
            SQLiteManager.Instance.Close();
            sus.ShenHua = DataShenHua.GetShenHuaByID(shenHuaId);
            return sus;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex, false);
        }
        return null;
    }


    /// <summary>
    /// 设置用户已查看过此神话
    /// </summary>
    /// <param name="shenhuaid"></param>
    public static void SetShenhuaStatus(int shenhuaid)
    {
        long user_id = DataUserInfo.GetUserId();
        // Sets operation to 1, the value GetViewShenhuaCount counts; when no row matches, nothing
        // changes.
        string sql = "update sz_user_shenhua set operation=1 where shenhua_id=" + shenhuaid + " and user_id=" + user_id;
        SQLiteManager.Instance.ToDatabase(sql);
        SQLiteManager.Instance.Close();
    }

    /// <summary>
    /// 获取本期的神话索引
    /// </summary>
    /// <returns></returns>
    public static int GetNowShenhuaIndex()
    {
        //已经学习的词的个数
        int learned_count = ServiceWord.GetLearnWordCount();
        //当前进度是第几个词
        float n = learned_count / Global.StageWord;
        //第几个的整数部分
        int n1 = Mathf.RoundToInt(n);
        // Divides the learned-word count by Global.StageWord, rounds the quotient n to the nearest
        // integer with Mathf.RoundToInt and adds one; for example a quotient of 2.6 rounds to 3
        // and gives 4.
        return n1 + 1;
    }


    /// <summary>
    /// 查询已翻看过的神话数量
    /// </summary>
    /// <returns></returns>
    public static int GetViewShenhuaCount(long userId)
    {
        try
        {
            // Counts this user's rows with operation 1. Returns 0 both when nothing is found and
            // when the query fails, so the two cases cannot be told apart.
            string sql = "select count(id) as totalcount from sz_user_shenhua where operation=1" + " and user_id=" + userId + ";";
            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return 0;
            }
            int n = reader.GetInt32(0);
            SQLiteManager.Instance.Close();
            return n;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex, false);
        }
        return 0;
    }


    /// <summary>
    /// 删除用户所有神话数据
    /// </summary>
    /// <returns></returns>
    public static bool deleteUserShenHuaList()
    {
        try
        {
            // Removes the rows of every user, not only the current one.
            string sql = "delete from sz_user_shenhua;";
            SQLiteManager.Instance.ToDatabase(sql);
            Debug.Log("清除神话数据：" + sql);
            return true;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex, false);
        }
        return false;
    }
    /// <summary>
    /// 批量新增用户神话
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static bool AddShenHuaList(List<SzUserShenHua> list)
    {
        try
        {
            // Inserts each entry under the current user id with its ShenhuaId, Operation and
            // Isbuy; a null list throws on list.Count inside the try and gives false.
            long user_id = DataUserInfo.GetUserId();
            for (int i = 0; i < list.Count; i++)
            {
                SzUserShenHua shenhua = list[i];
                string sql = "insert into sz_user_shenhua(user_id, shenhua_id,operation,isbuy) values(" + user_id + "," + shenhua.ShenhuaId + "," + shenhua.Operation + "," + shenhua.Isbuy + ");";
                SQLiteManager.Instance.ToDatabase(sql);
            }
            Debug.Log("用户重新登录后把服务器端的《神话数据》写入本地数据库");
            return true;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex, false);
        }
        return false;
    }
}
