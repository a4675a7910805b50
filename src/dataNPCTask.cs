/*
 * Loads every task of one NPC from sz_npc_task as SzNPCTask objects, returning null when the NPC
 * has none.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// NPC任务相关数据
/// </summary>
public class DataNPCTask 
{
    public DataNPCTask()
    {

    }

    public static List<SzNPCTask> GetNPCTaskByNPCID(int id)
    {
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from sz_npc_task where npc_id=" + id.ToString());
        if (sqlReader == null || !sqlReader.Read()) //在数据库中根据NPC ID查找，如果没有找到
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        // One SzNPCTask is built per row, in whatever order SQLite returns them, since the query
        // has no ORDER BY.
        List<SzNPCTask> list = new List<SzNPCTask>();
        do
        {
            SzNPCTask model = new SzNPCTask();
            model.id = sqlReader.GetInt32(0);
            // npcid is taken from the argument, so column 1 is never read; the other fields come
            // from columns 2 to 10 in this order.
            model.npcid = id;
            model.name = sqlReader.GetString(2); /*获取第三列数据*/
            model.itemName = sqlReader.GetString(3);
            model.taskAnima = sqlReader.GetString(4);
            model.taskStatus = sqlReader.GetInt32(5);
            model.taskStatusExtend = sqlReader.GetInt32(6);
            model.taskEndAnima = sqlReader.GetString(7);
            model.taskEndStatus = sqlReader.GetInt32(8);
            model.taskEndStatusExtend = sqlReader.GetInt32(9);
            model.isInteraction = sqlReader.GetBoolean(10);
            list.Add(model);
        } while (sqlReader.Read());

        SQLiteManager.Instance.Close();
        return list;
    }
}
