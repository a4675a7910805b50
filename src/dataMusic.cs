/*
 * Reads music entries from sz_music and records their running time. GetInfo returns one entry's
 * url and name by ID. The two GetSzMusicList overloads list entries ordered by sort, either for
 * one type or for all types, and the three numbered shortcuts fix the type at 1, 2 or 3.
 * UpdateAudioTime writes run_time for one ID and reports whether a row changed.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataMusic
{
    public DataMusic()
    {

    }
    public static void GetInfo(out string url, out string name, int id)
    {
        string strSQL = "select url,name from sz_music where id=" + id.ToString() + ";";
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(strSQL);
        // Expects the ID to exist, since the Read result is not checked.
        sqlReader.Read();
        url = sqlReader.GetString(0);
        name = sqlReader.GetString(1);
        SQLiteManager.Instance.Close();

    }
    /// <summary>
    /// 更新数据库运行时间
    /// </summary>
    public static bool UpdateAudioTime(int audioTime, int id)
    {

        // Both values are integers written as decimal text, so audioTime 95 with id 4 gives
        // "run_time = 95 where id = 4".
        string strSql = "update sz_music set run_time = " + audioTime + " where id = " + id;
        Debug.Log("更新了数据库");

        SqliteDataReader returnreader = SQLiteManager.Instance.ToDatabase(strSql);

        // The result depends on how many rows the UPDATE changed.
        if (returnreader == null || returnreader.RecordsAffected <= 0)
        {
            SQLiteManager.Instance.Close();
            return false;
        }
        else
        {
            SQLiteManager.Instance.Close();
            return true;
        }
    }

    /// <summary>
    /// 获取背景音乐列表
    /// </summary>
    /// <returns></returns>
    public static List<SzMusic> GetSzMusicList(int type)
    {
        try
        {
            string strSQL = "select id,name,url,type,sort,run_time from sz_music where type=" + type + " order by sort asc;";
            SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(strSQL);
            // A type with no rows returns an empty list, not null; null comes only from an
            // exception.
            List<SzMusic> list = new List<SzMusic>();
            // Read is called without a null check, so a null reader would throw inside the try, be
            // logged, and give null.
            if (sqlReader.Read())
            {
                do
                {
                    SzMusic model = new SzMusic();
                    model.Id = sqlReader.GetInt32(0);
                    model.Name = sqlReader.GetString(1);
                    model.Url = sqlReader.GetString(2);
                    model.Type = sqlReader.GetInt32(3);
                    model.Sort = sqlReader.GetInt32(4);
                    model.RunTime = sqlReader.GetInt32(5);
                    list.Add(model);
                } while (sqlReader.Read());
            }
            SQLiteManager.Instance.Close();
            return list;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex);
        }
        return null;
    }

    /// <summary>
    /// 获取背景音乐列表
    /// </summary>
    /// <returns></returns>
    public static List<SzMusic> GetSzMusicList()
    {
        try
        {
            // Uses the same column mapping as the typed overload, without the type filter.
            string strSQL = "select id,name,url,type,sort,run_time from sz_music order by sort asc;";
            SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(strSQL);
            List<SzMusic> list = new List<SzMusic>();
            if (sqlReader.Read())
            {
                do
                {
                    SzMusic model = new SzMusic();
                    model.Id = sqlReader.GetInt32(0);
                    model.Name = sqlReader.GetString(1);
                    model.Url = sqlReader.GetString(2);
                    model.Type = sqlReader.GetInt32(3);
                    model.Sort = sqlReader.GetInt32(4);
                    model.RunTime = sqlReader.GetInt32(5);
                    list.Add(model);
                } while (sqlReader.Read());
            }
            SQLiteManager.Instance.Close();
            return list;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex);
        }
        return null;
    }

    /// <summary>
    /// Each shortcut passes its digit as the type, so GetSzMusicList2 lists the rows with type=2.
    /// </summary>
    public static List<SzMusic> GetSzMusicList1()
    {
        return GetSzMusicList(1);
    }
    public static List<SzMusic> GetSzMusicList2()
    {
        return GetSzMusicList(2);
    }
    public static List<SzMusic> GetSzMusicList3()
    {
        return GetSzMusicList(3);
    }
}
