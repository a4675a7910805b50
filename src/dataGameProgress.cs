/*
 * Reads and writes the sz_gameprogress table, which holds the review flag, the chest flag, the
 * unknown-box count, plot progress and the background-music choice. GetGameProgress loads the
 * local user's row by column position. The single-field update methods send UPDATE statements
 * without a WHERE clause, so they change every row in the table, and they return true only when at
 * least one row changed. updateGameProgressList and AddGameProgressList reset or overwrite the
 * current user's row and return true whenever no exception occurs, whether or not a row matched.
 */
using System;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataGameProgress
{
    public DataGameProgress()
    {
    }

    public static SzGameProgress GetGameProgress() /*获取游戏记录*/
    {
        try
        {
            // The row is chosen by the local database user ID, not the server ID.
            long uID = DataUserInfo.GetUserId();
            string strSQL = "select * from sz_gameprogress where user_id = " + uID + ";"; //查询该用户相关的游戏记录
            SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(strSQL);
            if (sqlReader == null || !sqlReader.Read()) //如果不存在
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            SzGameProgress model = new SzGameProgress();
            // select * is read by position, so the table's first six columns must keep this order.
            model.userid = sqlReader.GetInt32(0);  //用户ID
            model.isneedreview = sqlReader.GetBoolean(1); //是否需要复习
            model.ishunduncome = sqlReader.GetBoolean(2); //是否可以开宝箱
            model.nowunknownboxcount = sqlReader.GetInt32(3); //有多少阿拉丁箱
            model.plotpace = sqlReader.GetInt32(4); //剧情进度
            model.currentBGM = sqlReader.GetInt32(5); //当前背景音乐

            SQLiteManager.Instance.Close();
            return model;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex);
        }
        return null;
    }

    public static bool UpdateChestStatus(bool isNeedReview)/*更新游戏记录说明是否开宝箱*/
    {
        string strSQL = string.Empty;
        // Needing review also sets the chest flag; not needing review only clears the chest flag
        // and leaves isneedreview as it was.
        if (isNeedReview)
        {
            strSQL = "update sz_gameprogress set isneedreview=1,ishunduncome=1 ";
        }
        else
        {
            strSQL = "update sz_gameprogress set ishunduncome=0 ";
        }
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(strSQL);
        // The result depends on how many rows the UPDATE changed.
        if (sqlReader == null || sqlReader.RecordsAffected <= 0)
        {
            SQLiteManager.Instance.Close();
            return false;
        }
        SQLiteManager.Instance.Close();
        return true;
    }

    public static bool UpdateReviewStatus() /*更新游戏记录说明复习已完成*/
    {
        // Clears the review flag that UpdateChestStatus(true) sets.
        string strSQL = "update sz_gameprogress set isneedreview=0 ";
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(strSQL);
        if (sqlReader == null || sqlReader.RecordsAffected <= 0)
        {
            SQLiteManager.Instance.Close();
            return false;
        }
        SQLiteManager.Instance.Close();
        return true;
    }

    public static bool UpdateUnknownCount(int count)/*更新游戏记录说明拾取了几个Unknown*/
    {
        // Adds count to the stored total instead of replacing it, so a stored 3 with count 2
        // becomes 5, and a negative count lowers it.
        string strSQL = "update sz_gameprogress set nowunknownboxcount=nowunknownboxcount+" + count.ToString();
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(strSQL);
        if (sqlReader == null || sqlReader.RecordsAffected <= 0)
        {
            SQLiteManager.Instance.Close();
            return false;
        }
        SQLiteManager.Instance.Close();
        return true;
    }

    public static bool UpdatePlotpace(int plotpace)/*更新剧情进度*/
    {
        string strSQL = "update sz_gameprogress set plotpace=" + plotpace.ToString();
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(strSQL);
        if (sqlReader == null || sqlReader.RecordsAffected <= 0)
        {
            SQLiteManager.Instance.Close();
            return false;
        }
        SQLiteManager.Instance.Close();
        return true;
    }

    public static bool UpdateCurrentBGM(int currentBGM) /*更新当前背景音乐*/
    {
        string strSQL = "update sz_gameprogress set currentBGM=" + currentBGM.ToString();
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(strSQL);
        if (sqlReader == null || sqlReader.RecordsAffected <= 0)
        {
            SQLiteManager.Instance.Close();
            return false;
        }
        SQLiteManager.Instance.Close();
        return true;
    }

    /// <summary>
    /// 本地数据库的游戏进度记录
    /// </summary>
    /// <returns></returns>
    public static bool updateGameProgressList()
    {
        try
        {
            long uID = DataUserInfo.GetUserId();//获取本地数据库该用户的ID

            //新创建账户,所以修改本地对应玩家的游戏进度为初始态
            string sqlStr = "update sz_gameprogress set isneedreview = 0,ishunduncome=0,nowunknownboxcount=0,plotpace=0 where user_id =" + uID + ";";

            // RecordsAffected is not checked, so true is returned even when no row has this
            // user_id; currentBGM is left as it was.
            SQLiteManager.Instance.ToDatabase(sqlStr);

            Debug.Log("初始化更新本地用户游戏记录数据：" + sqlStr);

            return true;
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("操作数据库异常", ex);
        }

        return false;
    }


    /// <summary>
    /// 重新登录，把服务器的游戏进度记录更新到本地unity数据库
    /// </summary>
    /// <param name="SZGameProgress">表示当前用户的进度信息实体</param>
    /// <returns></returns>
    public static bool AddGameProgressList(SzGameProgress SZGameProgress)
    {
        try
        {

            long userID = DataUserInfo.GetUserId();//获取本地数据库该用户的ID

            //把服务器端获取到的游戏进度SZGameProgress更新到本地数据库中
            string sqlstr = "update sz_gameprogress set isneedreview =" + (SZGameProgress.isneedreview ? 1 : 0) +
                ",ishunduncome=" + (SZGameProgress.ishunduncome ? 1 : 0) + ",nowunknownboxcount=" + SZGameProgress.nowunknownboxcount +
                "  where user_id =" + userID + ";";

            // Only the review flag, chest flag and box count come from the argument; plotpace and
            // currentBGM keep their local values.
            SQLiteManager.Instance.ToDatabase(sqlstr);
            Debug.Log("用户重新登录后把服务器端的《游戏记录数据》更新到本地数据库sql" + sqlstr);

            return true;

        }
        catch (Exception ex)
        {
            // A null argument throws inside the try and ends here, so the method returns false.
            LogManager.ExceptionBugLog("操作数据库异常", ex);
        }

        return false;
    }
}
