/*
 * Records each user's progress on NPC tasks in sz_user_npctask, one row per task, holding the NPC
 * id, task id, user id and a completion counter. UpdateTaskCompleteCount calls GetIDByTaskID to
 * decide between inserting a first row with count 1 and incrementing the existing count. The two
 * GetUserNPCTaskByNPCID overloads read the rows for one NPC back into SzUserNPCTask objects.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataUserNPCTask  {
	public static bool GetUserIsTask()//判断用户npc任务记录表数据是否存在
	{
		long userId = DataUserInfo.GetUserId ();

		// Any row for the user counts; the method only checks that one exists.
		string sqlInstructions = "select * from sz_user_npctask where user_id=" + userId.ToString() +string.Empty;
		SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
		if (dataReader == null || !dataReader.Read())
		{
			Singleton<SQLiteManager>.Instance.Close ();
			return false;
		}
		Singleton<SQLiteManager>.Instance.Close ();
		return true;
	}

	public static List<SzUserNPCTask> GetUserNPCTaskByNPCID(string id)
	{
		long userId = DataUserInfo.GetUserId ();

		// id is placed into the SQL as given. limit 0,1 keeps only the row with the highest
		// task_id, with ties going to the lowest complete_count, so the list holds at most one
		// item, or is null when there is none.
		string sqlInstructions = "select * from sz_user_npctask where npc_id=" + id + " and user_id=" + userId.ToString()+ " order by task_id desc,complete_count limit 0,1";
		SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase (sqlInstructions);
		if (dataReader == null || !dataReader.Read()) {
			Singleton<SQLiteManager>.Instance.Close ();
			return null;
		}
		List<SzUserNPCTask> userNPCTaskList = new List<SzUserNPCTask> ();
		do {
			SzUserNPCTask npcTask = new SzUserNPCTask ();
			// select * relies on column order: 0 is id, 1 is npc_id, 2 is task_id and 4 is
			// complete_count. Column 3 is not read, and userid comes from the current user
			// instead.
			npcTask.id = dataReader.GetInt32 (0);
			npcTask.npcid = dataReader.GetInt32 (1);
			npcTask.taskid = dataReader.GetInt32 (2);
			npcTask.userid = userId;
			npcTask.completeCount = dataReader.GetInt32 (4);
			userNPCTaskList.Add (npcTask);
		} while(dataReader.Read());

		Singleton<SQLiteManager>.Instance.Close();
		return userNPCTaskList;
	}

	public static List<SzUserNPCTask> GetUserNPCTaskByNPCID(int id)
	{
		long userId = DataUserInfo.GetUserId ();

		// Unlike the string overload, this returns every row the user has for this NPC.
		string sqlInstructions = "select * from sz_user_npctask where npc_id=" + id.ToString() + " and user_id=" + userId.ToString();
		SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase (sqlInstructions);
		if (dataReader == null || !dataReader.Read()) {
			Singleton<SQLiteManager>.Instance.Close ();
			return null;
		}
		List<SzUserNPCTask> userNPCTaskList = new List<SzUserNPCTask> ();
		do {
			SzUserNPCTask npcTask = new SzUserNPCTask ();
			npcTask.id = dataReader.GetInt32 (0);
			npcTask.npcid = dataReader.GetInt32 (1);
			npcTask.taskid = dataReader.GetInt32 (2);
			npcTask.userid = userId;
			npcTask.completeCount = dataReader.GetInt32 (4);
			userNPCTaskList.Add (npcTask);
		} while(dataReader.Read());

		Singleton<SQLiteManager>.Instance.Close();
		return userNPCTaskList;
	}

	public static int GetIDByTaskID(int id,long userId)//根据任务表id得到记录的主键
	{
		string sqlInstructions = "select id from sz_user_npctask where task_id=" + id.ToString() +" and user_id=" + userId.ToString ()+ string.Empty;
		SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
		if (dataReader == null || !dataReader.Read())
		{
			Singleton<SQLiteManager>.Instance.Close ();
			return -1;
		}
		// Returns the id of the first matching row; -1 means the user has no record for the task.
		return dataReader.GetInt32 (0);
	}
	/// <summary>
	/// 修改任务表
	/// </summary>
	public static bool UpdateTaskCompleteCount(int taskid,int npcid)
	{
		long userId =  DataUserInfo.GetUserId();
		if (GetIDByTaskID (taskid,userId) == -1) {
			//没有这个任务的记录

			Singleton<SQLiteManager>.Instance.ToDatabase("insert into sz_user_npctask values(null," + npcid.ToString()+ "," + taskid.ToString() + "," + userId.ToString()+",1)");

		}else{//有这个任务的记录

			Singleton<SQLiteManager>.Instance.ToDatabase("update sz_user_npctask set complete_Count=complete_Count+1 where user_id=" + userId.ToString() + " and task_id=" + taskid.ToString());

		}
		Singleton<SQLiteManager>.Instance.Close();
		return true;
	}
}
