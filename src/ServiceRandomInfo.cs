/*
 * Keeps one sz_randominfo row per video type, recording the current video id, the date it was
 * chosen, an interval in days and a viewed flag. GetRandomInfoByType reads that row. The first
 * UpdateRandomInfo overload stores a new current id and date, and the other two methods set isview
 * to 1 or 0. Rows are matched on the vedioinfo column against the type's integer value.
 */
using System;
using System.Text;
using Mono.Data.Sqlite;

/// <summary>
/// 随机视频相关的数据库操作类
/// </summary>
public class ServiceRandomInfo
{

    /// <summary>
    /// 获取随机管理信息
    /// </summary>
    /// <param name="vedioType"></param>
    /// <returns></returns>
    public static SzRandomInfo GetRandomInfoByType(VideoType vedioType)
    {

        string getUserString = "select currentID,lastdate,intervalday,isview from sz_randominfo where vedioinfo=" + (int)vedioType;
        Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(getUserString);

        if (sqlReader == null || !sqlReader.Read())
        {
            return null;
        }

        SzRandomInfo szRandomInfo = new SzRandomInfo();
        szRandomInfo.vedioType = vedioType;
        szRandomInfo.currentID = sqlReader.GetInt32(0);
        // UpdateRandomInfo writes lastdate as yyyy-MM-dd, so it parses back with the time at
        // midnight.
        szRandomInfo.lastDate = DateTime.Parse(sqlReader.GetString(1));
        szRandomInfo.intervalDay = sqlReader.GetInt32(2);
        szRandomInfo.isView = sqlReader.GetBoolean(3);

        SQLiteManager.Instance.Close();
        return szRandomInfo;
    }

    /// <summary>
    /// 更新随机管理信息
    /// </summary>
    /// <param name="typeid"></param>
    /// <param name="id"></param>
    public static bool UpdateRandomInfo(int typeid, int id, DateTime dateTime)
    {
        string sqlString = "update sz_randominfo set currentid=" + id.ToString() + ",lastdate='" + dateTime.ToString("yyyy-MM-dd") + "' where vedioinfo=" + typeid.ToString();
        // Each update returns true once ToDatabase returns, whether or not a row matched typeid.
        SQLiteManager.Instance.ToDatabase(sqlString);
        SQLiteManager.Instance.Close();
        return true;

    }

    public static bool UpdateRandomInfo(int typeid)
    {
        string sqlString = "update sz_randominfo set isview=1 where vedioinfo=" + typeid.ToString();
        SQLiteManager.Instance.ToDatabase(sqlString);
        SQLiteManager.Instance.Close();
        return true;
    }

    public static bool UpdateRandomInfoIsView(int typeid)
    {
        string sqlString = "update sz_randominfo set isview=0 where vedioinfo=" + typeid.ToString();
        SQLiteManager.Instance.ToDatabase(sqlString);
        SQLiteManager.Instance.Close();
        return true;
    }

}
