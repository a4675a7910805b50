/*
 * Holds the purchase flags in sz_user_order and copies the first one into Global.dicUserOrder.
 */
using System;
using Mono.Data.Sqlite;
using UnityEngine;

//是否购买
public class DataUserOrder {
	/// <summary>
	/// 当前用户是否开通功能
	/// </summary>
	public static void GetUserOrder()
	{
		try {

			string sqlInstructions ="select * from sz_user_order";
			SqliteDataReader dataReader = Singleton<SQLiteManager>.Instance.ToDatabase (sqlInstructions);
			if(dataReader==null||!dataReader.Read()){
				Singleton<SQLiteManager>.Instance.Close();
				return;
			}
			// Only column 0 of the first row is read, and only the Word entry of the dictionary is
			// set; with no row, the existing value is left as is.
			Global.dicUserOrder [UserOrderType.Word].isBuy = dataReader.GetBoolean (0);
			Singleton<SQLiteManager>.Instance.Close();
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
	}
	public static void UpdateWord()
	{
		// UpdateWord sets all four flags to 1 and UpdateSzUserOrder sets them back to 0, in every
		// row of the table.
		string sqlInstructions="update sz_user_order set orderword=1, orderstory=1, orderpoetry=1, ordershenhua=1;";
		Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
		Singleton<SQLiteManager>.Instance.Close();
	}

	public static void UpdateSzUserOrder()
	{
		string sqlInstructions="update sz_user_order set orderword=0, orderstory=0, orderpoetry=0, ordershenhua=0;";
		Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
		Singleton<SQLiteManager>.Instance.Close();
	}
}
