/*
 * Reads and writes the single local user row in the SQLite table sz_user, and caches it in one
 * static UserInfo that all callers share. Reads go through GetUserInfo, which loads the row once
 * via GetUserInfoFromDB and then returns the cached object. Each method that writes to sz_user
 * sets the cache to null afterwards, so the next read reloads the row. Database calls go through
 * the SQLiteManager singleton and are followed by Close. Failures are logged and returned as 0,
 * null or false instead of being thrown.
 */
using System;
using Mono.Data.Sqlite;
using UnityEngine;
using LitJson;

/// <summary>
///  用户信息数据库操作
/// </summary>
public class DataUserInfo {

	/// <summary>
	/// Lazily created instance returned by Instance; only GetUserInfo needs it, since every other
	/// member is static.
	/// </summary>
	private static DataUserInfo instance = null;

	//当前用户信息
	private static UserInfo curUserInfo;

	private DataUserInfo()
	{
	}

	public static DataUserInfo Instance
	{
		get
		{
			if (null == instance)
			{
				instance = new DataUserInfo();
			}
			return instance;
		}
	}

	/// <summary>
	/// The userId argument matters only when the cache is empty. For example, GetUserInfo(0)
	/// followed by GetUserInfo(5) returns the same cached newest row, not user 5.
	/// </summary>
	public UserInfo GetUserInfo(int userId = 0)
	{
		if (null == curUserInfo) {
			curUserInfo = GetUserInfoFromDB (userId);
		}
		return curUserInfo;
	}
	public static int GetLearnWordIndex()
	{
		try {
			// Reads through the cache, so this queries the database only on the first call or
			// after an invalidation; with no user row the result is 0.
			UserInfo  data= Instance.GetUserInfo(0);
			int wordIndex = 0;
			if(data!=null){
				wordIndex =data.WordLearnIndex;
			}
			return wordIndex;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return 0;
	}

   public static int GetUserId()
	{
		try {
			UserInfo  data= Instance.GetUserInfo(0);
			int userId = 0;
			if(data!=null){
				userId =data.UserId;
			}
			return userId;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return 0;
	}

	/// <summary>
	///得到服务器端用户ID
	/// </summary>
   public static long GetServerUserId()
	{
		try {
			UserInfo  data= Instance.GetUserInfo(0);
			long   userId = 0;
			if(data!=null){
				userId =data.ServerUserId;
			}
			return userId;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return 0;
	}

	/// <summary>
	///初始化玩家道具数据
	/// </summary>
	public static void InitUserData(){
		try {
			// GetUserId returns 0 when sz_user has no row, so the seeded rows are then stored
			// under user id 0.
			long userId = GetUserId();
			string sqlInstructions;
			string path = "Common/Config/PropsInit";
			// Resources.Load returns null when the asset is missing; asset.text then throws and
			// the catch logs it before any insert runs.
			TextAsset asset = Resources.Load<TextAsset>(path);
			string text = asset.text;
			// The JSON must hold the arrays props_list and animal_list; indexing a missing key
			// throws and is logged.
			JsonData jsonDataRes = JsonMapper.ToObject<JsonData>(text);
			JsonData propsListObj = jsonDataRes["props_list"];
			JsonData animalListObj = jsonDataRes["animal_list"];

			for(int i=0; i<propsListObj.Count; i++){
				JsonData propItems = propsListObj[i];
				// Inserts one row per props_list entry, with props_id and num written into the SQL
				// as their JSON text.
				sqlInstructions = "insert into sz_user_props(user_id, props_id, num) values(" + userId + ", " + propItems["props_id"] +","+propItems["num"]+");";
				Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			}
			for(int i=0; i<animalListObj.Count; i++){
				JsonData animals = animalListObj[i];
				// Each animal starts with animal_state 0, in the scene its entry gives.
				sqlInstructions = "insert into sz_user_animal(animal_type, animal_state, user_id, scene_type) values(" + animals["animal_type"] + ", " + 0 + ", " + userId + ", " + animals["scene_type"] + ");";
				Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			}
			// Each statement is sent on its own, so inserts that ran before a later failure are
			// not undone here.
			curUserInfo = null;

			Singleton<SQLiteManager>.Instance.Close();
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
	}

	public  static bool SetLearnWordIndex(int wordIndex)
	{
		try {
			UserInfo   userInfo= Instance.GetUserInfo(0);
			string sqlInstructions = null;
			// With no user row yet, an insert creates one holding only word_learn_index; otherwise
			// the existing row is updated by its user_id.
			if (userInfo == null) {
				sqlInstructions = "insert into sz_user(word_learn_index) values(" +wordIndex + ");";
			} else {
				sqlInstructions = "update sz_user set word_learn_index=" + wordIndex +" where user_id = " + userInfo.UserId;
			}
			Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			Singleton<SQLiteManager>.Instance.Close();
			// Drops the cache so the next GetLearnWordIndex sees the new index.
			curUserInfo = null;
			return true;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return false;
	}
	/// <summary>
	/// 把得到的服务器返回的数据值保存在本地sqlit数据库中
	/// </summary>
	/// <param name="userInfo">User info.</param>
	public static  bool SetUserInfo(UserInfo userInfo)
	{
		try {
			// data is used only to choose between insert and update and to supply user_id; every
			// stored value comes from the userInfo argument.
			UserInfo  data= Instance.GetUserInfo(0);
			string sqlInstructions = null;
			if (data == null) {
				// Text fields go through EscapeSql and are wrapped in single quotes; numeric
				// fields are written as their C# text.
				sqlInstructions = "insert into sz_user(server_user_id,telphone,name,sex,age,head, wx_id,word_learn_index,invite_code,coin_num,is_invited) values(" +userInfo.ServerUserId + ",'" + EscapeSql(userInfo.Telphone)+ "','" + EscapeSql(userInfo.Name)+ "','" + userInfo.Sex + "'," + userInfo.Age + "," + userInfo.Head + ",'" + EscapeSql(userInfo.WxId) + "'," +userInfo.WordLearnIndex + ",'" +EscapeSql(userInfo.InviteCode)+ "'," + userInfo.CoinNum+ ","+userInfo.IsInvited+");";
			} else {
				sqlInstructions = "update sz_user set server_user_id=" + userInfo.ServerUserId + ",telphone='" + EscapeSql(userInfo.Telphone) + "',name='" + EscapeSql(userInfo.Name) + "',sex=" + userInfo.Sex + ",age=" + userInfo.Age + ",head="+userInfo.Head+",wx_id='"+EscapeSql(userInfo.WxId)+"',word_learn_index="+userInfo.WordLearnIndex+",invite_code='"+EscapeSql(userInfo.InviteCode)+"',coin_num="+userInfo.CoinNum+",is_invited="+userInfo.IsInvited+" where user_id = " + data.UserId;
			}
			Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			Singleton<SQLiteManager>.Instance.Close();
			curUserInfo = null;//覆盖了，这样每次取得时都会得到最新的用户数据
			return true;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return false;
	}

	/// <summary>
	/// The four SetBaby wrappers pass a fixed column name, with the value as a string, to
	/// SetBabyInfo.
	/// </summary>
	public static bool SetBabyName(string babyName)
	{
		return SetBabyInfo(babyName, "name");
	}

	public static  bool SetBabySex(int babySex)
	{
		return SetBabyInfo(babySex.ToString(), "sex");
	}
		
	public static bool SetBabyHead(int babyHead)
	{
		return SetBabyInfo(babyHead.ToString(), "head");
	}

	public static  bool SetBabyAge(int babyAge)
	{
		return SetBabyInfo(babyAge.ToString(), "age");
	}

	/// <summary>
	/// proName goes into the SQL unquoted as a column name, so it must be an sz_user column. value
	/// is always written as a quoted string; for example, SetBabyAge(3) gives "update sz_user set
	/// age='3' where user_id = N".
	/// </summary>
	public  static bool SetBabyInfo(string value,string proName)
	{
		try {
			UserInfo   userInfo= Instance.GetUserInfo(0);
			string sqlInstructions = null;
			if (userInfo == null) {
				sqlInstructions = "insert into sz_user("+proName+") values('" +EscapeSql(value) + "');";
			} else {
				sqlInstructions = "update sz_user set "+proName+"='" + EscapeSql(value)+"' where user_id = " + userInfo.UserId;
			}
			Debug.Log(sqlInstructions);
			Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			Singleton<SQLiteManager>.Instance.Close();
			curUserInfo = null;
			return true;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return false;

	}

	/// <summary>
	/// Doubles each single quote so the value fits inside a quoted SQL literal: O'Neil becomes
	/// O''Neil. A null stays null, and concatenating null into the SQL string yields an empty
	/// literal ''.
	/// </summary>
	private static string EscapeSql(string value)
	{
		return value == null ? null : value.Replace("'", "''");
	}


	/// <summary>
	/// 从本地sqlite数据库获取用户信息
	/// </summary>
	/// <returns>The user info from DB.</returns>
	/// <param name="userId">User identifier.</param>
	public static UserInfo GetUserInfoFromDB(int userId = 0) 
	{
		try {
			
			// With a userId of 0 or less, the query takes the row with the highest user_id; a
			// positive userId limits it to that row.
			string sqlInstructions ="select user_id,server_user_id,telphone,name,sex,age,head,wx_id,word_learn_index,invite_code,coin_num,is_invited from sz_user order by user_id desc limit 0,1;";
			if (userId > 0) {
				sqlInstructions ="select user_id,server_user_id,telphone,name,sex,age,head,wx_id,word_learn_index,invite_code,coin_num,is_invited from sz_user where user_id="+userId+" order by user_id desc limit 0,1;";
			}
			SqliteDataReader     dataReader= Singleton<SQLiteManager>.Instance.ToDatabase(sqlInstructions);
			// No reader or no row means there is no user yet; the null returned here is what
			// GetUserInfo treats as not cached.
			if(dataReader==null||!dataReader.Read()){
				Singleton<SQLiteManager>.Instance.Close();
				return null;
			}
			UserInfo userInfo = new UserInfo();
			// Each column is checked for NULL before it is read, so a NULL leaves the matching
			// property at its default. The indexes follow the select list, from 0 for user_id to
			// 11 for is_invited.
			bool UserIdNull= dataReader.IsDBNull(0);
			if (!UserIdNull) {
				userInfo.UserId = dataReader.GetInt32(0);
			}
			bool ServerUserIdNull= dataReader.IsDBNull(1);
			if (!ServerUserIdNull) {
				userInfo.ServerUserId = dataReader.GetInt64(1);
			}
			bool TelphoneNull= dataReader.IsDBNull(2);
			if (!TelphoneNull) {
				userInfo.Telphone = dataReader.GetString(2);
			}
			bool NameNull= dataReader.IsDBNull(3);
			if (!NameNull) {
				userInfo.Name = dataReader.GetString(3);
			}
			bool SexNull= dataReader.IsDBNull(4);
			if (!SexNull) {
				userInfo.Sex = dataReader.GetInt32(4);
			}
			bool AgeNull= dataReader.IsDBNull(5);
			if (!AgeNull) {
				userInfo.Age = dataReader.GetInt32(5);
			}
			bool HeadNull= dataReader.IsDBNull(6);
			if (!HeadNull) {
				userInfo.Head = dataReader.GetInt32(6);
			}
			bool WxIdNull= dataReader.IsDBNull(7);
			if (!WxIdNull) {
				userInfo.WxId = dataReader.GetString(7);
			}
			bool WordLearnIndexNull= dataReader.IsDBNull(8);
			if (!WordLearnIndexNull) {
				userInfo.WordLearnIndex = dataReader.GetInt32(8);
			}
			bool InviteCodeNull= dataReader.IsDBNull(9);
			if (!InviteCodeNull) {
				userInfo.InviteCode = dataReader.GetString(9);
			}
			bool CoinNumNull= dataReader.IsDBNull(10);
			if (!CoinNumNull) {
				userInfo.CoinNum = dataReader.GetInt32(10);
			}
			bool isInvitedNull= dataReader.IsDBNull(11);
			if (!isInvitedNull) {
				userInfo.IsInvited = dataReader.GetInt32(11);
			}

			Singleton<SQLiteManager>.Instance.Close();
			return userInfo;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return null;
	}

	public static bool LogOut()
	{
		try {
			int userId = GetUserId ();
			// The row and its user_id are kept, so the next SetUserInfo updates it. Only these
			// columns are reset; sex, age, head and invite_code keep their values.
			string sqlInstructions = "update sz_user set server_user_id=0, telphone='', name='', wx_id='', word_learn_index=0, coin_num=0,is_invited=0 where user_id = " + userId;
			Singleton<SQLiteManager>.Instance.ToDatabase (sqlInstructions);
			Singleton<SQLiteManager>.Instance.Close ();
			curUserInfo = null;
			return true;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return false;
	}

	public static bool UpdateIsInvited()
	{
		try {
			int userId = GetUserId ();
			// The is_invited = 0 guard makes this a one-way switch: a second call changes no row
			// but still returns true.
			string sqlInstructions = "update sz_user set is_invited = 1  where is_invited = 0 and user_id = " + userId;
			Singleton<SQLiteManager>.Instance.ToDatabase (sqlInstructions);
			Singleton<SQLiteManager>.Instance.Close ();
			curUserInfo = null;
			return true;
		}
		catch(Exception ex){
			LogManager.ExceptionBugLog("操作数据库异常",ex);
		}
		return false;
	}
	//重新加载用户信息
	public static void ReloadUserInfo()
	{
		// Only clears the cache; the next read goes to the database.
		curUserInfo = null;
	}
}
