/*
 * Reads the url and name of one idiom-story entry from sz_cygs by ID through the shared
 * SQLiteManager connection.
 */
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// 成语故事及朗读信息表
/// </summary>
public class DataCygs
{
    public DataCygs()
    {

    }
    public static void GetInfo(out string url, out string name, int id)
    {
        string strSQL = "select url,name from sz_cygs where id=" + id.ToString() + ";";
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(strSQL);
        // Expects a matching row, since the Read result is not checked before both columns are
        // taken.
        sqlReader.Read();
        url = sqlReader.GetString(0);
        name = sqlReader.GetString(1);
        SQLiteManager.Instance.Close();

    }
}
