/*
 * Reads NPC rows from sz_npc, either one full record by ID or a map from every NPC ID to its name.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// NPC相关数据
/// </summary>
public class DataNPC
{
    public DataNPC()
    {

    }

    public static SzNPC GetNPCByID(int id)
    {
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from sz_npc where id=" + id.ToString());
        if (sqlReader == null || !sqlReader.Read()) //在数据库中根据ID查找，如果没有找到
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        SzNPC model = new SzNPC();
        model.id = sqlReader.GetInt32(0);
        model.name = sqlReader.GetString(1); //获取第二列数据
        // Columns 2 and 3 are read by position as the line-task flag and the reward number.
        model.isLineTask = sqlReader.GetBoolean(2);
        model.reward = sqlReader.GetInt32(3);

        SQLiteManager.Instance.Close();
        return model;
    }

    public static Dictionary<int, string> GetNPCName()
    {
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select id,name from sz_npc");
        if (sqlReader == null || !sqlReader.Read()) //如果没有找到
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        Dictionary<int, string> list = new Dictionary<int, string>();
        do
        {
            string _name = string.Empty;
            // A NULL name is stored as an empty string instead of being passed to GetString.
            if (!sqlReader.IsDBNull(1))
            {
                _name = sqlReader.GetString(1);
            }
            // Dictionary.Add throws on a repeated key, so each id in sz_npc must be unique for
            // this to succeed.
            list.Add(sqlReader.GetInt32(0), _name);
        } while (sqlReader.Read());

        SQLiteManager.Instance.Close();
        return list;
    }
}
