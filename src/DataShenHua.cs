/*
 * Reads entries of sz_shenhua. GetInfo returns the url and name for one id through out parameters,
 * GetShenHuaByID maps one full row into an SzShenHua, and GetShenHuaList returns all rows ordered
 * by sort. The shared SQLiteManager is closed after each read.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public class DataShenHua{

    public DataShenHua()
    {
    }

    public static void GetInfo(out string url, out string name, int id)
    {
        string sql = "select url,name from sz_shenhua where id=" + id + ";";
        SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
        reader.Read();

        url = reader.GetString(0);
        name = reader.GetString(1);

        SQLiteManager.Instance.Close();
    }

    public static SzShenHua GetShenHuaByID(int id)
    {
        // 查询
        string sql = "select * from sz_shenhua where id=" + id;

        SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);

        // A missing id returns null.
        if (reader == null || !reader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        SzShenHua szShenHua = new SzShenHua();
        // Columns are read by position from select *, in the order id, name, sort, url.
        // GetShenHuaList names its columns instead and reads url before sort. Isneedbuy is not set
        // by this method.
        szShenHua.Id=reader.GetInt32(0);
        szShenHua.Name=reader.GetString(1);
        szShenHua.Sort=reader.GetInt32(2);
        szShenHua.Url=reader.GetString(3);
        SQLiteManager.Instance.Close();

        return szShenHua;
    }

    /// <summary>
    /// 获取神话列表
    /// </summary>
    /// <returns></returns>
    public static List<SzShenHua> GetShenHuaList()
    {
        // An exception is logged and turns into null, which is also the result for an empty table.
        try
        {
            // 查询神话目录
            string sql = "select id,name,url,sort,isneedbuy from sz_shenhua order by sort asc;";

            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);

            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }


            List<SzShenHua> lstRtnShenHua = new List<SzShenHua>();
            do
            {
                SzShenHua szShenHua = new SzShenHua();
                szShenHua.Id = reader.GetInt32(0);
                szShenHua.Name = reader.GetString(1);
                szShenHua.Url = reader.GetString(2);
                szShenHua.Sort = reader.GetInt32(3);
                // isneedbuy is read as a boolean, so a stored 1 becomes true.
                szShenHua.Isneedbuy = reader.GetBoolean(4);
                lstRtnShenHua.Add(szShenHua);
            } while (reader.Read());

            SQLiteManager.Instance.Close();

            return lstRtnShenHua;

        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
        return null;
    }
}
