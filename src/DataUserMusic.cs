/*
 * Manages the songs and stories a user has unlocked, stored as sz_user_music rows that point into
 * the catalogue table sz_music. Queries join the two tables to build SzUserMusic objects, each
 * holding a nested SzMusic. Unlocking picks the lowest-sort catalogue entry the user does not yet
 * hold and inserts a row for it. The is_already_syn flag tracks server sync: GetUnSynUserMusicList
 * reads rows still at 0, UpdateUserMusicAlreadySyn sets them to 1, and AddMusicList writes rows
 * already at 1. The user id comes from DataUserInfo.GetUserId.
 */
using System.Collections.Generic;
using System;
using Mono.Data.Sqlite;
using UnityEngine;

//用户歌曲
public class DataUserMusic {
	
	/// <summary>
	/// Returns the user's entries of one type, ordered by catalogue sort. An empty list means none
	/// are unlocked, while null means the query threw.
	/// </summary>
	public static List<SzUserMusic> GetUserMusicList(int type)
	{
		try {
			long userId = DataUserInfo.GetUserId ();
			string sqlInstructions = "select m.id,m.name,m.url,m.type,m.sort,um.user_id,um.operation,m.run_time,um.is_view from sz_user_music as um inner join sz_music as m on um.music_id = m.id where um.user_id =" + userId + " and m.type = " + type + " order by m.sort asc;";
			SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase (sqlInstructions);

			List<SzUserMusic> items = new List<SzUserMusic> ();
			// Read is called once before the do-while loop, so the loop body runs only when at
			// least one row exists.
			if (dataReader.Read()) {		
				do {
					SzUserMusic szUserMusic = new SzUserMusic ();
					// Column indexes follow the select list: 5 is user_id, 6 is operation and 8 is
					// is_view; 0 to 4 and 7 hold the catalogue fields.
					szUserMusic.UserId = dataReader.GetInt64 (5);
					szUserMusic.Operation = dataReader.GetInt32 (6);
					szUserMusic.IsView = dataReader.GetBoolean (8);
					SzMusic music = new SzMusic ();
					music.Id = dataReader.GetInt32 (0);
					music.Name = dataReader.GetString (1);
					music.Url = dataReader.GetString (2);
					music.Type = dataReader.GetInt32 (3);
					music.RunTime = dataReader.GetInt32 (7);
					music.Sort = dataReader.GetInt32 (4);
					szUserMusic.Music = music;	
					items.Add (szUserMusic);

				} while (dataReader.Read ());
			}

			Singleton<SQLiteManager>.Instance.Close();
			return items;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return null;
	}

	public static SzUserMusic GetUserLastMusic()
	{
		try {
			long userId = DataUserInfo.GetUserId ();
			// A left join from the user's rows, newest um.id first, so this returns the user's
			// most recently inserted unlock, or null when there is none.
			string sqlInstructions = "select m.id,m.name,m.url,m.type,m.sort,um.user_id,um.operation,m.run_time,um.is_view from sz_user_music um left join sz_music m on um.music_id=m.id where um.user_id=" + userId.ToString () + " order by um.id desc limit 0,1";
			SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase (sqlInstructions);

			if (dataReader == null || !dataReader.Read ()) {
				return null;
			}
			SzUserMusic szUserMusic = new SzUserMusic ();
			szUserMusic.UserId = dataReader.GetInt64 (5);
			szUserMusic.Operation = dataReader.GetInt32 (6);
			szUserMusic.IsView = dataReader.GetBoolean (8);
			SzMusic music = new SzMusic ();
			music.Id = dataReader.GetInt32 (0);
			music.Name = dataReader.GetString (1);
			music.Url = dataReader.GetString (2);
			music.Type = dataReader.GetInt32 (3);
			music.RunTime = dataReader.GetInt32 (7);
			music.Sort = dataReader.GetInt32 (4);
			szUserMusic.Music = music;
			Singleton<SQLiteManager>.Instance.Close();
			return szUserMusic;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return null;

	}
		
	public static bool AddUserMusic()
	{
		try {
			long userId = DataUserInfo.GetUserId ();
			// If every song is already unlocked, this returns -1 and nothing is inserted.
			long musicId = GetNextSortMusic ();
			if (musicId == -1) {
				Singleton<SQLiteManager>.Instance.Close();
				return false;
			}
			// create_at records when the unlock happened; GetLastUnlockMusicID orders by it.
			long currentTime = TimeUtil.GetCurTimestamp ();
			string sqlInstructions = "insert into sz_user_music(music_id, user_id, operation, create_at) values(" + musicId + " , " + userId + ", 0, " + currentTime + ");";
			Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			Singleton<SQLiteManager>.Instance.Close();
			return true;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return false;
	}
	public static int GetNextSortMusic()
	{
		long userId = DataUserInfo.GetUserId ();
		// The subquery lists what the user already holds. For example, if the user holds ids 1 and
		// 2 and the sort order is 2, 1, 3, the result is 3. Returns -1 when nothing is left.
		string sqlInstructions = "select id from sz_music where id not in(select music_id from sz_user_music  where user_id=" + userId + ") order by sort limit 0,1";
		SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
		if (dataReader == null || !dataReader.Read())
		{
			return -1;
		}
		int result = dataReader.GetInt32(0);
		Debug.Log("随机值result"+result);
		Singleton<SQLiteManager>.Instance.Close();
		return result;
	}

	/// <summary>
	/// Same as the parameterless overload, but unlocks only an entry of the given type.
	/// </summary>
	public static  bool  AddUserMusic(int type)
	{
		try {
			long userId = DataUserInfo.GetUserId ();
			long musicId = GetNextMusic (type);
			if (musicId == -1) {
				Singleton<SQLiteManager>.Instance.Close();
				return false;
			}
			long currentTime = TimeUtil.GetCurTimestamp ();
			string sqlInstructions = "insert into sz_user_music(music_id, user_id, operation, create_at) values(" + musicId + " , " + userId + ", 0, " + currentTime + ");";
			Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			Singleton<SQLiteManager>.Instance.Close() ;
			return true;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return false;
	}
	private static int GetNextMusic(int type)
	{
		long userId = DataUserInfo.GetUserId ();
		// Works like GetNextSortMusic, with the candidates also limited to the given type.
		string sqlInstructions = "select id from sz_music where type=" + type.ToString () + " and id not in(select music_id from sz_user_music where user_id=" + userId + ") order by sort limit 0,1";
		SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
		if (dataReader == null || !dataReader.Read())
		{
			return -1;
		}
		int result = dataReader.GetInt32(0);
		Singleton<SQLiteManager>.Instance.Close();
		return result;
	}

		
	/// <summary>
	/// Wrappers over GetUserMusicList: getChildSong and getChildSong1 use type 1, getChildStory and
	/// getChildSong2 use type 2, and getChildSong3 uses type 3.
	/// </summary>
	public static List<SzUserMusic> getChildSong()
	{
		return  GetUserMusicList(1);
	}

	public static List<SzUserMusic> getChildStory()
	{
		return  GetUserMusicList(2);
	}

	public static List<SzUserMusic> getChildSong1()
	{
		return  GetUserMusicList(1);
	}

	public static List<SzUserMusic> getChildSong2()
	{
		return  GetUserMusicList(2);
	}

	public static List<SzUserMusic> getChildSong3()
	{
		return  GetUserMusicList(3);
	}

	public static int GetLastUnlockMusicID()
	{
		// Takes the newest sz_user_music row by create_at, with no user filter, and returns that
		// entry's sort value rather than its id; returns -1 when the table is empty.
		string sqlInstructions = "select sort from sz_music where id in(select music_id from sz_user_music order by create_at desc limit 0,1)";
		SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
		if (dataReader == null || !dataReader.Read())
		{
			return -1;
		}
		int result = dataReader.GetInt32(0);
		Singleton<SQLiteManager>.Instance.Close() ;
		return result;
	}
	/// <summary>
	///得到本地未和服务器同步的歌曲列表
	/// </summary>

	public static List<SzUserMusic> GetUnSynUserMusicList()
	{
		try {
			long userId = DataUserInfo.GetUserId ();
			// Only music_id is selected, so each returned item has just MusicId set.
			string sqlInstructions = "select music_id from sz_user_music where is_already_syn = 0 and user_id =" + userId;
			SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase (sqlInstructions);

			List<SzUserMusic> items = new List<SzUserMusic> ();
			if (dataReader.Read ()) {
				do {
					SzUserMusic szUserMusic = new SzUserMusic ();
					szUserMusic.MusicId = dataReader.GetInt32 (0);

					items.Add (szUserMusic);

				} while (dataReader.Read ());
			}

			Singleton<SQLiteManager>.Instance.Close ();
			return items;
		} catch (Exception ex) {
			LogManager.ExceptionBugLog ("操作数据库异常", ex);
		}
		return null;
	}

	/// <summary>
	///更改用户音乐列表和服务器同步状态
	/// </summary>
	public static  bool UpdateUserMusicAlreadySyn()
	{
		try {
			long userId = DataUserInfo.GetUserId ();

			// Marks every pending row of the user as sent; after this, GetUnSynUserMusicList
			// returns an empty list until new unlocks are added.
			string sqlInstructions = "update sz_user_music set is_already_syn = 1 where is_already_syn = 0 and user_id =" + userId;
			Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			Singleton<SQLiteManager>.Instance.Close() ;
			return true;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return false;
	}

	public static  bool UpdateUserMusicView(int musicID)
	{
		try {

			// Keyed only by music_id, so the flag is set on that entry in every user's rows. The
			// is_view = 0 guard leaves rows already viewed untouched.
			string sqlInstructions = "update sz_user_music set is_view = 1 where is_view = 0 and music_id =" +musicID;
			Debug.Log ("更新观看数据aql"+sqlInstructions);
			Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			Singleton<SQLiteManager>.Instance.Close() ;
			return true;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return false;
	}
		
		
	public static bool deleteUserMusicList() 
	{
		try {
			// Removes the rows of all users, not only the current one.
			string sqlInstructions = "delete from sz_user_music;";
			Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			Debug.Log ("清除音乐数据：" + sqlInstructions);
			return true;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return false;
	}

	public static bool AddMusicList(List<SzUserMusic> list){
		
		try {
			long userId = DataUserInfo.GetUserId ();

			for(int i = 0; i < list.Count; i++){
				SzUserMusic item = list[i];
				// Rows written here get is_already_syn 1, so they are not reported again as
				// unsynced; create_at is not set.
				string sqlInstructions = "insert into sz_user_music(user_id, music_id, operation,is_already_syn) values("+userId+","+item.MusicId+","+item.Operation+",1);";
				Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			}

			Debug.Log ("用户重新登录后把服务器端的《音乐数据》写入本地数据库");
			return true;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return false;
	}
}
