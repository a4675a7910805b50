/*
 * Reads poems from sz_poetry. GetInfo returns the url and name of one poem by id through out
 * parameters. The two GetPoetryList overloads build SzPoetry items ordered by the sort column: one
 * returns only the first index rows and one returns all rows. The list methods log any database
 * exception and return null, which is the same value they give for an empty result, so callers
 * cannot tell the two apart.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataPoetry {

    public DataPoetry() { }


    public static void GetInfo(out string url, out string name, int id)
    {
        string sql = "select url,name from sz_poetry where id=" + id + ";";
        SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
        // Only the first matching row is read before its url and name are copied out.
        reader.Read();

        url = reader.GetString(0);
        name = reader.GetString(1);

        SQLiteManager.Instance.Close();
    }


    /// <summary>
    /// 获取诗词列表
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static List<SzPoetry> GetPoetryList(int index)
    {
        try
        {
            // 查询前index个诗词目录
            string sql = "select id,name,url,sort,isneedbuy from sz_poetry order by sort asc limit 0," + index + ";";

            // The limit starts at offset 0, so for index 5 at most the five poems with the lowest
            // sort values are returned. An index of 0 yields no rows and therefore null.
            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);

            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }

            List<SzPoetry> lstRtnPoetry = new List<SzPoetry>();
            do
            {
                SzPoetry szPoetry = new SzPoetry();
                szPoetry.Id = reader.GetInt32(0);
                szPoetry.Name = reader.GetString(1);
                szPoetry.Url = reader.GetString(2);
                szPoetry.Sort = reader.GetInt32(3);
                // isneedbuy is read as a boolean, so a stored 1 becomes true.
                szPoetry.Isneedbuy = reader.GetBoolean(4);
                lstRtnPoetry.Add(szPoetry);
            } while (reader.Read());

            SQLiteManager.Instance.Close();

            return lstRtnPoetry;

        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
        return null;
    }

    /// <summary>
    /// Uses the same mapping as the overload above but without a limit, so every poem comes back in
    /// sort order.
    /// </summary>
    public static List<SzPoetry> GetPoetryList()
    {
        try
        {
            // 查询诗词目录
            string sql = "select id,name,url,sort,isneedbuy from sz_poetry order by sort asc;";

            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);

            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }


            List<SzPoetry> lstRtnPoetry = new List<SzPoetry>();
            do
            {
                SzPoetry szPoetry = new SzPoetry();
                szPoetry.Id = reader.GetInt32(0);
                szPoetry.Name = reader.GetString(1);
                szPoetry.Url = reader.GetString(2);
                szPoetry.Sort = reader.GetInt32(3);
                szPoetry.Isneedbuy = reader.GetBoolean(4);
                lstRtnPoetry.Add(szPoetry);
            } while (reader.Read());

            SQLiteManager.Instance.Close();

            return lstRtnPoetry;

        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
        return null;
    }






}
