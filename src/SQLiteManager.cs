/*
 * Keeps one SQLite connection to the game's local database file, stored under the folder from
 * PathUtil.getDBPath. Before the first open, CheckDBdata looks for that file and compares two
 * version values. If the file is absent or the versions differ, a coroutine reads the bundled copy
 * from StreamingAssets and writes it over the target. It then records the version and initialises
 * user data. ToDatabase opens or reopens the connection on each call, runs the query and returns
 * the reader; Close ends the connection.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using Mono.Data.Sqlite;

public class SQLiteManager : Singleton<SQLiteManager>
{
    /// <summary>
    /// sqlite数据库访问类
    /// </summary>
    private DbAccess db;

    /// <summary>
    /// SQLite数据库路径
    /// </summary>
    private string appDBPath;

    /// <summary>
    /// 打开数据库
    /// </summary>
    private void OpenDatabase()
    {
        // Once created, the DbAccess object is reused; later calls only reopen it and skip the
        // file and version check.
        if (db!=null)
        {
            db.OpenDB();
            return;
        }
        CheckDBdata();
        db = new DbAccess("URI=file:" + appDBPath);
        db.OpenDB();
    }

    /// <summary>
    /// Sets appDBPath for OpenDatabase and CopyDataBase; the callback gets false when no copy is
    /// needed, or the copy coroutine's result otherwise.
    /// </summary>
    public void CheckDBdata(Action<bool> callBack = null)
    {
        // 数据库名字
        appDBPath = PathUtil.getDBPath()+"/Braravo.db";
        string gameVersion = SystemUtil.GetCurrentVersion();

        /// 判断手机的Application.persistentDataPath目录下是否有之前复制好的数据库文件
        appDBPath = PathUtil.getDBPath() + "/Braravo.db";
        bool isExists = File.Exists(appDBPath);
        // A copy runs when the file is missing or when GlobalSystem.GameVersion differs from
        // SystemUtil.GetCurrentVersion, so the bundled database replaces the local one.
        if (isExists == false || GlobalSystem.GameVersion.Equals(gameVersion) == false)
        {
            StartCoroutine(CopyDataBase(callBack));

        }
        else
        {
            if(callBack!=null)
            {
                callBack.Invoke(false);
            }
        }
    }

    public void CopyFinishInitData()
    {
        SystemUtil.WriteVersionConfig();
        DataUserInfo.InitUserData();
    }

    public void DownLoadFinishDb()
    {
        CopyFinishInitData();
    }

    /// <summary>
    /// 拷贝数据库文件到目标目录中(Application.persistentDataPath)
    /// </summary>
    private IEnumerator CopyDataBase(Action<bool>  callBack )
    {

        // WWW reads the bundled database from StreamingAssets, which can also be read this way
        // where that folder sits inside the Android package.
        WWW loadDB = new WWW(Application.streamingAssetsPath + "/Braravo.db");  //这是Android平台下的移动数据库路径下的方法
        yield return loadDB;
        bool isExists = false;
        // Checked before writing, so the callback receives true when an existing file was
        // overwritten and false when it was created.
        bool isExists2 =File.Exists(appDBPath);
        File.WriteAllBytes(appDBPath, loadDB.bytes);
        if (loadDB.isDone)
        {
            CopyFinishInitData();
            if (isExists2)
            {
                isExists =true;
            }
            if (callBack != null)
            {
                callBack.Invoke(isExists);
            }
        }
    }

    /// <summary>
    /// SQLite数据库查询
    /// </summary>
    /// <param name="sqlquery">sql查询语句</param>
    /// <returns></returns>
    public SqliteDataReader ToDatabase(string sqlquery)
    {
        try
        {
            OpenDatabase();
        }
        catch (System.Exception e)
        {
            LogManager.ExceptionBugLog("声明DB对象异常",e,false);
        }
     
        // A failure while opening is only logged, and the query still runs afterwards.
        return db.ExecuteQuery(sqlquery);
    }

    /// <summary>
    /// 关闭SQLite数据库连接
    /// </summary>
    public void Close()
    {
        db.CloseSqlConnection();
    }

}
