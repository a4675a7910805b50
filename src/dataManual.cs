/*
 * Lists every row of sz_manual as SzManual objects holding only the ID and the manual type, or
 * returns null when the table is empty.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataManual
{
    public DataManual()
    {

    }
    public static List<SzManual> GetManuals()
    {
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select id,manualtype from sz_manual ");
        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        List<SzManual> list = new List<SzManual>();
        do
        {
            SzManual model = new SzManual();
            model.id = sqlReader.GetInt32(0);
            // The stored integer is cast straight to ManualType, and a value that has no named
            // member still casts without error.
            model.manualtype = (ManualType)sqlReader.GetInt32(1);
            list.Add(model);
        } while (sqlReader.Read());

        SQLiteManager.Instance.Close();
        return list;
    }
}
