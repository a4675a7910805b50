/*
 * Writes colour results for clay pieces into sz_manual_clayresult. UpdateClayResult asks
 * GetIDByManualID whether a record exists. A result of -1 leads to one INSERT for each list entry,
 * and anything else leads to one UPDATE for each entry keyed on its name. All statements are
 * joined into one script and sent in a single ToDatabase call.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataManualClayRecord
{
    public DataManualClayRecord()
    {

    }

    public static int GetIDByManualID(int manualID)
    {
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("");
        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            // -1 signals that no row was read.
            return -1;
        }
        int id = sqlReader.GetInt32(0);
        return id;
    }

    public static bool UpdateClayResult(int manualID, List<SzManualClayRecord> list)
    {
        string sqlStr = string.Empty;

        if (GetIDByManualID(manualID) == -1)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Names are quoted after EscapeText doubles their single quotes; r, g and b are
                // written as their ToString text.
                sqlStr += "insert into sz_manual_clayresult(name,r,g,b) values('" + EscapeText(list[i].name) + "'," + list[i].r + "," + list[i].g + "," + list[i].b + ") ;\r\n";
            }
        }
        else
        {
            for (int i = 0; i < list.Count; i++)
            {
                sqlStr += "update sz_manual_clayresult set ";
                sqlStr += "r=" + list[i].r + ",g=" + list[i].g + ",b=" + list[i].b;
                sqlStr += " where name='" + EscapeText(list[i].name) + "' ;\r\n";
            }
        }
        // The whole batch runs in one call, and the method returns true without checking the
        // outcome.
        SQLiteManager.Instance.ToDatabase(sqlStr);
        SQLiteManager.Instance.Close();
        return true;
    }

    /// <summary>
    /// 转义SQL字符串中的单引号
    /// </summary>
    private static string EscapeText(object value)
    {
        string text = value == null ? string.Empty : value.ToString();
        // Doubling quotes turns it's into it''s so the text stays inside the SQL literal; null
        // becomes an empty string.
        return text.Replace("'", "''");
    }

}
