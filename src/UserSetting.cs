/*
 * Serializable user settings row with a use interval, two on/off switches each paired with a time
 * string, and a pause time string, all exposed through plain get/set properties.
 */
using UnityEngine;
using System;

/// <summary>
/// overview:用户设置表 
/// </summary>
[Serializable]
public class UserSetting
{
    /// <summary>
    /// 主键
    /// </summary>
    private int id;

    /// <summary>
    /// 使用间隔
    /// </summary>
    private int useInterval;

    /// <summary>
    /// 是否开启上床时间
    /// </summary>
    private bool isOpenUptime;

    /// <summary>
    /// 上床时间
    /// </summary>
    private string uptime;

    /// <summary>
    /// 是否开启睡觉时间
    /// </summary>
	private bool isOpenSleeptime;

    /// <summary>
    /// 睡觉时间
    /// </summary>
    private string sleeptime;

    /// <summary>
    /// 暂停时间
    /// </summary>
    private string pauseTime;

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    /// <summary>
    /// UseInterval is a raw int, and its unit is not fixed by this class.
    /// </summary>
    public int UseInterval
    {
        get { return useInterval; }
        set { useInterval = value; }
    }

    /// <summary>
    /// Each switch is independent of its time string, so a time stays stored even while its switch
    /// is off.
    /// </summary>
    public bool IsOpenUptime
    {
        get { return isOpenUptime; }
        set { isOpenUptime = value; }
    }

    /// <summary>
    /// Times are plain strings, and no format check is done here.
    /// </summary>
    public string Uptime
    {
        get { return uptime; }
        set { uptime = value; }
    }

    public bool IsOpenSleeptime
    {
        get { return isOpenSleeptime; }
        set { isOpenSleeptime = value; }
    }

    public string Sleeptime
    {
        get { return sleeptime; }
        set { sleeptime = value; }
    }

    /// <summary>
    /// PauseTime is stored as a string with no parsing or validation.
    /// </summary>
    public string PauseTime
    {
        get { return pauseTime; }
        set { pauseTime = value; }
    }
}
