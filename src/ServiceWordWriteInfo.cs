/*
 * Loads a word's stroke path as one list of canvas points per stroke, grouping rows by bihuanum
 * and closing the connection on both paths.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;
//词语书写路线
public class ServiceWordWriteInfo
{
    public ServiceWordWriteInfo()
    {
    }

    //根据词语Id获取词语写字路线
    public static List<List<Vector2>> GetWordCardsByWordID(int wordid)
    {
        // Sorting by bihuanum and then id keeps each stroke's points in stored order and brings
        // strokes in ascending stroke number.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select bihuanum,xpos,ypos from wordwriteinfos where wordid=" + wordid + " order by bihuanum,id");
        if (sr != null && sr.Read())
        {
            List<List<Vector2>> wordWriteInfos = new List<List<Vector2>>();
            Dictionary<int, List<Vector2>> dict = new Dictionary<int, List<Vector2>>();
            // Shifts stored points by half the canvas size beyond 1920x1080; a 2160x1080 canvas
            // gives bonusX 120 and bonusY 0, so a stored (500, 300) becomes (620, 300).
            var bonusX = (Global.canvasSize.x - 1920) / 2;
            var bonusY = (Global.canvasSize.y - 1080) / 2;
            do
            {
                int num = sr.GetInt32(0);
                if (!dict.ContainsKey(num))
                {
                    dict.Add(num, new List<Vector2>());
                }
                dict[num].Add(new Vector2(sr.GetInt32(1) + bonusX, sr.GetInt32(2) + bonusY));
            } while (sr.Read());
            foreach (KeyValuePair<int, List<Vector2>> pair in dict)
            {
                wordWriteInfos.Add(pair.Value);
            }
            SQLiteManager.Instance.Close();
            return wordWriteInfos;
        }
        else
        {
            SQLiteManager.Instance.Close();
            return null;
        }

    }

}
