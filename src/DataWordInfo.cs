/*
 * Replaces a word's stroke-path points with one SQL batch that is logged, run, and followed by
 * closing the connection.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataWordInfo
{
    //词语书写路线
    public static void InsertInfo(List<WordWriteInfo> list)
    {
        string sql = string.Empty;
        if (list.Count > 0)
        {
            // Clears old points only for the first item's wordid, so all items are expected to
            // belong to one word.
            sql += "delete from wordwriteinfos where wordid=" + list[0].wordid + "; ";
        }
        for (int i = 0; i < list.Count; i++)
        {
            sql += "insert into wordwriteinfos (wordid,bihuanum,xpos,ypos) values(" + list[i].wordid + "," + list[i].bihuanum + "," + list[i].xpos + "," + list[i].ypos + "); ";
        }
        LogManager.Log(sql, false);
        SQLiteManager.Instance.ToDatabase(sql);
        SQLiteManager.Instance.Close();
    }
}
