/*
 * Stores which poems the user has unlocked, as sz_user_poetry rows pointing into the sz_poetry
 * catalogue. SetPoetryStatus sets a row's operation to 1, and GetViewPoetryCount counts the user's
 * rows with that value. As with music, is_already_syn tracks server sync: GetUnSynUserPoetryList
 * reads rows at 0, UpdateUserPoetryAlreadySyn sets them to 1, and AddPoetryList writes rows that
 * are already 1.
 */
using System.Collections.Generic;
using System;
using Mono.Data.Sqlite;
using UnityEngine;

//用户诗词
public class DataUserPoetry {
	
	public static List<SzUserPoetry> GetUserPoetryList()
	{
		try {
			// There is no user_id filter, so rows of all users are returned. Unlike the music
			// list, an empty result gives null rather than an empty list.
			string sqlInstructions = "select p.id,p.name,p.url,p.sort,up.user_id,up.operation from sz_user_poetry as up inner join sz_poetry as p on up.poetry_id = p.id order by p.sort asc;";
			SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase (sqlInstructions);
			if (dataReader == null || !dataReader.Read()) {
				Singleton<SQLiteManager>.Instance.Close ();
				return null;
			}

			List<SzUserPoetry> items = new List<SzUserPoetry> ();
			do {
				SzUserPoetry szUserPoetry = new SzUserPoetry ();
				// Indexes follow the select list: 4 is user_id, 5 is operation, and 0 to 3 are the
				// poem fields.
				szUserPoetry.UserId = dataReader.GetInt64 (4);
				szUserPoetry.Operation = dataReader.GetInt32 (5);
				SzPoetry poetry = new SzPoetry ();
				poetry.Id = dataReader.GetInt32 (0);
				poetry.Name = dataReader.GetString (1);
				poetry.Url = dataReader.GetString (2);
				poetry.Sort = dataReader.GetInt32 (3);
				szUserPoetry.Poetry = poetry;	
				items.Add (szUserPoetry);

			}while (dataReader.Read ());

			Singleton<SQLiteManager>.Instance.Close();
			return items;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return null;
	}
	
	
	public static int GetViewPoetryCount(long userId)
	{
		// count() always yields one row, so the -1 path covers only a missing reader; the result
		// is 0 when nothing matches.
		string sqlInstructions = "select count(id) from sz_user_poetry where operation=1 and user_id = "+userId.ToString();
		SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
		if (dataReader == null || !dataReader.Read())
		{
			return -1;
		}
		int result = dataReader.GetInt32(0);
		Singleton<SQLiteManager>.Instance.Close() ;
		return result;
	}

	public static  bool  SetPoetryStatus(int poetryId)
	{
		try {
			long userId = DataUserInfo.GetUserId ();
			// Changes no row if the user does not hold the poem, but still returns true.
			string sqlInstructions = "update sz_user_poetry set operation = 1 where poetry_id = " + poetryId + " and user_id = " + userId + ";";
			Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			Singleton<SQLiteManager>.Instance.Close() ;
			return true;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return false;
	}
	/// <summary>
	///得到本地未和服务器同步的古诗列表
	/// </summary>
	public static  List<SzUserPoetry>  GetUnSynUserPoetryList()
	{
		try {
			long userId = DataUserInfo.GetUserId ();
			// Only poetry_id and operation are selected, so the other fields of each item stay at
			// their defaults.
			string sqlInstructions = "select poetry_id,operation from sz_user_poetry where is_already_syn = 0 and user_id =" + userId;
			SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions) ;

			List<SzUserPoetry> items = new List<SzUserPoetry> ();
			if (dataReader.Read()) {
				do {
					SzUserPoetry szUserPoetry = new SzUserPoetry ();
					// poetry_id and operation are copied into the result.
					szUserPoetry.PoetryId = dataReader.GetInt32 (0);
					szUserPoetry.Operation = dataReader.GetInt32 (1);

					items.Add (szUserPoetry);

				} while (dataReader.Read ());
			}

			Singleton<SQLiteManager>.Instance.Close ();
			return items;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return null;
	}

	/// <summary>
	///更改用户古诗列表和服务器同步状态
	/// </summary>
	public static  bool UpdateUserPoetryAlreadySyn()
	{
		
		try {
			long userId = DataUserInfo.GetUserId ();

			// After this, GetUnSynUserPoetryList returns an empty list until new rows at 0 are
			// added.
			string sqlInstructions = "update sz_user_poetry set is_already_syn = 1 where is_already_syn = 0 and user_id =" + userId;
			Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			Singleton<SQLiteManager>.Instance.Close() ;
			return true;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return false;
	}
		
	/// <summary>
	/// 清除本地的用户古诗数据
	/// </summary>
	/// <returns><c>true</c>, if poetry list was deleted, <c>false</c> otherwise.</returns>
	public static bool deleteUserPoetryList() 
	{
		try {
			// Removes the rows of all users.
			string sqlInstructions = "delete from sz_user_poetry;";
			Debug.Log ("清除古诗数据：" + sqlInstructions);
			Singleton<SQLiteManager>.Instance.ToDatabase (sqlInstructions);
			return true;
		} catch (Exception ex) {
			LogManager.ExceptionBugLog ("操作数据库异常", ex);
		}
		return false;
	}
	/// <summary>
	///用户重新登录从服务器端把数据古诗列表写入本地数据库
	/// </summary>
	public static bool AddPoetryList(List<SzUserPoetry> list){
		
		try {
			// An empty list skips the inserts but still returns true; a null list throws, which is
			// logged and returns false.
			if (list.Count > 0) {
				long userId = DataUserInfo.GetUserId ();
				for (int i = 0; i < list.Count; i++) {
					SzUserPoetry item = list [i];
					// Setting is_already_syn to 1 keeps these rows out of GetUnSynUserPoetryList.
					string sqlInstructions = "insert into sz_user_poetry(user_id, poetry_id, operation,is_already_syn) values(" + userId + "," + item.PoetryId + "," + item.Operation + ",1);";
					Singleton<SQLiteManager>.Instance.ToDatabase (sqlInstructions);
				}
			}
			Debug.Log ("用户重新登录后把服务器端的《古诗数据》写入本地数据库");
			return true;
		} catch (Exception ex) {
			LogManager.ExceptionBugLog ("操作数据库异常", ex);
		}
		return false;
	}
}
