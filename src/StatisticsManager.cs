/*
 * Sends usage statistics through NetworkManager to Global.ServerURL_addStatisticsRecord,
 * identified by the device's unique identifier. It reports a stay duration measured from
 * BeginStatisticsTime to CommitStatisticsData, and single click events. One lazily created
 * instance holds the start time between those calls.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 统计管理（用户停留时长）
/// </summary>
public class StatisticsManager
{
    private static StatisticsManager instance = null;
    public static StatisticsManager GetInstance()
    {
        if (instance == null)
        {
            instance = new StatisticsManager();
        }

        return instance;
    }

    /// <summary>
    /// Zero means no measurement is running, and CommitStatisticsData then returns without sending.
    /// </summary>
    private long beginTime;

    //开始统计停留时长
    public void BeginStatisticsTime()
    {
        beginTime = TimeUtil.GetCurTimestamp();
    }

    //停止统计停留时长并上传
    public void CommitStatisticsData(string module_name)
    {
        if (beginTime == 0)
        {
            return;
        }
        else
        {
            // The timestamp difference is divided by 60 and sent as "duration"; for example, a
            // difference of 90 sends "1.5". A result under 1 sends nothing and keeps beginTime, so
            // a later commit measures from the same start.
            float seconds = (TimeUtil.GetCurTimestamp() - beginTime) / 60f;
            if (seconds >= 1)
            {
                beginTime = 0;
                Dictionary<string, string> parames = new Dictionary<string, string>();

                var user_id = SystemInfo.deviceUniqueIdentifier;
                parames.Add("user_id", user_id);
                parames.Add("module_name", module_name);
                parames.Add("duration", seconds.ToString());
                NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_addStatisticsRecord, parames, () =>
                 {
                 });
            }
        }
    }

    //点击统计
    public void CommitClickData(string module_name)
    {

        Dictionary<string, string> parames = new Dictionary<string, string>();

        var user_id = SystemInfo.deviceUniqueIdentifier;
        parames.Add("user_id", user_id);
        parames.Add("module_name", module_name);
        // Clicks carry type "2", while duration reports send no type field.
        parames.Add("type", "2");
        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_addStatisticsRecord, parames, () =>
        {
        });
    }
}
