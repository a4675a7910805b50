/*
 * Reads and updates the current user's row in dragonState, where power is a running total and
 * lastdatetime is stored as text. Both methods take the user from DataUserInfo.GetUserId. The
 * update writes its timestamp in a format that the read side parses back with DateTime.Parse.
 */
using System;
using System.Text;
using Mono.Data.Sqlite;
using UnityEngine;
using System.Data;

/// <summary>
/// 龙状态的数据库访问类
/// </summary>
public class ServiceDragonState
{

    /// <summary>
    /// 获取龙的数据库数据
    /// </summary>
    /// <returns></returns>
    public static DragonState GetDragonState()
    {
        try
        {
            long userID = DataUserInfo.GetUserId();
            string getUserStateSql = "select * from dragonState where user_id=" + userID.ToString();
            Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(getUserStateSql);

            if (sqlReader == null || !sqlReader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }

            DragonState drgstate = new DragonState();
            drgstate.id = sqlReader.GetInt32(0);
            drgstate.power = sqlReader.GetInt32(1);
            drgstate.user_id = sqlReader.GetInt32(2);
            // A lastdatetime that DateTime.Parse cannot read throws, and the catch below logs it
            // before returning null.
            drgstate.lastDatetime = DateTime.Parse(sqlReader.GetString(3));
            SQLiteManager.Instance.Close();
            return drgstate;
        }
        catch (Exception msg)
        {
            LogManager.ExceptionBugLog("操作数据库异常", msg);
        }

        return null;
    }

    /// <summary>
    /// 更新龙状态数据
    /// </summary>
    /// <param name="count"></param>
    /// <param name="isUpdateTime"></param>
    /// <returns></returns>
    public static bool UpdateDragonState(int count, bool isUpdateTime = false)
    {
        long userID = DataUserInfo.GetUserId();
        // power is changed relative to its stored value, so a count of 5 adds 5 and a negative
        // count subtracts.
        string getUserStateSql = "update dragonState set power=power+" + count.ToString();
        if (isUpdateTime)
        {
            // The timestamp is only written when asked, so callers that just change power keep the
            // earlier time.
            getUserStateSql += ",lastdatetime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
        }
        // Unlike GetDragonState, this method has no try/catch, so exceptions from the query reach
        // the caller.
        getUserStateSql += " where user_id=" + userID.ToString();
        Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(getUserStateSql);

        // The result reflects whether the update changed a row for this user.
        if (sqlReader == null || sqlReader.RecordsAffected <= 0)
        {
            SQLiteManager.Instance.Close();
            return false;
        }
        SQLiteManager.Instance.Close();
        return true;
    }

}
