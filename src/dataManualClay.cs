/*
 * Loads the clay pieces of one manual from sz_manual_clay as SzManualClay objects, sorted by group
 * and then by ID so that the pieces of one group come out together.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataManualClay
{
    public DataManualClay()
    {

    }
    public static List<SzManualClay> GetManualClaysByID(int manualid)
    {
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from sz_manual_clay where manualid=" + manualid.ToString() + " order by groupid,id");
        // Returns null when the manual has no pieces.
        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        List<SzManualClay> list = new List<SzManualClay>();
        do
        {
            SzManualClay model = new SzManualClay();
            model.id = sqlReader.GetInt32(0);
            // Column 1 is skipped; mapping resumes at column 2, and columns 3 to 8 must keep this
            // order, with 3 cast to ClayMode and 6 read as a boolean.
            model.manualid = sqlReader.GetInt32(2);
            model.claymode = (ClayMode)sqlReader.GetInt32(3);
            model.groupid = sqlReader.GetInt32(4);
            model.splicing = sqlReader.GetInt32(5);
            model.isdone = sqlReader.GetBoolean(6);
            model.xPos = sqlReader.GetInt32(7);
            model.yPos = sqlReader.GetInt32(8);

            list.Add(model);
        } while (sqlReader.Read());

        SQLiteManager.Instance.Close();
        return list;
    }
}
