/*
 * Reads the NPC dialogue lines for one task from sz_npc_tasktalk, filtered by task id and talk
 * type, and copies each row into an SzNPCTaskTalk before closing the shared SQLiteManager.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public class DataNPCTaskTalk {

    public DataNPCTaskTalk() { }

    /// <summary>
    /// 根据交任务类型和交任务ID获取NPC对话
    /// </summary>
    /// <param name="id"></param>
    /// <param name="typeid"></param>
    /// <returns></returns>
    public static List<SzNPCTaskTalk> GetNPCTaskTalkByTaskIDAndTypeID(int id, int typeid)
    {
        string sql = "select * from sz_npc_tasktalk where task_id=" + id + " and talk_type=" + typeid;

        SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
        // A query with no matching rows returns null, not an empty list, so callers must check for
        // null.
        if (reader == null || !reader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        List<SzNPCTaskTalk> lst = new List<SzNPCTaskTalk>();

        do
        {
            SzNPCTaskTalk item = new SzNPCTaskTalk();
            // Columns are read by position from select *, so the table's column order matters.
            // Column 0 is the id and columns 3 to 5 are the role, emoji and text. Columns 1 and 2
            // are skipped because taskid and talkType are copied from the arguments, which the
            // where clause already matched.
            item.id = reader.GetInt32(0);
            item.taskid = id;
            item.talkType = (NPCTalkType)typeid;
            item.talkRole = reader.GetInt32(3);
            item.talkRoleEmoji = reader.GetInt32(4);
            item.content = reader.GetString(5);
            lst.Add(item);
        } while (reader.Read());

        SQLiteManager.Instance.Close();

        return lst;


    }


}
