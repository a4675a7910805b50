/*
 * Reads the saved result positions for one manual from sz_manual_clayresult, ordered by ID, as
 * SzManualClayResult objects holding id, manualid and x/y coordinates.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataManualClayResult
{
    public DataManualClayResult()
    {

    }
    public static List<SzManualClayResult> GetClayResultByID(int manualid)
    {
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from sz_manual_clayresult where manualid=" + manualid.ToString() + " order by id");
        // Returns null when the manual has no results.
        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        List<SzManualClayResult> list = new List<SzManualClayResult>();
        do
        {
            SzManualClayResult model = new SzManualClayResult();

            model.id = sqlReader.GetInt32(0);
            model.manualid = sqlReader.GetInt32(1);
            // Columns 2 and 3 hold xpos and ypos and are read by position.
            model.xpos = sqlReader.GetInt32(2);
            model.ypos = sqlReader.GetInt32(3);

            list.Add(model);
        } while (sqlReader.Read());

        SQLiteManager.Instance.Close();
        return list;
    }
}
