using UnityEngine;
using System;

/// <summary>
/// Sz random info.
/// </summary>
public class SzRandomInfo
{
    /// <summary>
    /// 播放视频类型
    /// </summary>
    public VideoType vedioType;

    /// <summary>
    /// Id of the entry last played.
    /// </summary>
    public int currentID;
    /// <summary>
    /// 最后一次日期
    /// </summary>
    public DateTime lastDate;
    /// <summary>
    /// 播放视频时间间隔天数
    /// </summary>
    public int intervalDay;
    /// <summary>
    /// Whether the current entry has been shown.
    /// </summary>
    public bool isView;
}
