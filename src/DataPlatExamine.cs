/*
 * Reads and writes the open flag kept in sz_platexamine. The reader falls back to true when the
 * table has no row or the query throws. The setter writes the given integer into every row. Both
 * log database errors instead of rethrowing them.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using LitJson;
using System;

public class DataPlatExamine  {

    /// <summary>
    /// 获取打卡是否关闭
    /// </summary>
    /// <returns>true=开启;false=关闭</returns>
    public static bool GetPlatExamine()
    {
        try
        {
            string sql = "select isOpen from sz_platexamine";
            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
            if(reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return true;
            }  
            // Only the first row is read, so any further rows have no effect on the result.
            bool isOpen = reader.GetBoolean(0);
            SQLiteManager.Instance.Close();
           
            return isOpen;     
        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
        return true;
    }

    /// <summary>
    /// 更新打卡开关
    /// </summary>
    public static void SetPlatExamine(int isopen)
    {
        try
        {
            // With no where clause, every row gets the value. Passing 1 or 0 fits how
            // GetPlatExamine reads the column as a boolean.
            string sql = "update sz_platexamine set isopen=" + isopen.ToString();
            SQLiteManager.Instance.ToDatabase(sql);
            SQLiteManager.Instance.Close();
        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
    }

}
