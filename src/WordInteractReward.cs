using UnityEngine;
using System;
/// <summary>
/// overview:字词互动奖励表
/// </summary>
[Serializable]
public class WordInteractReward
{
    /// <summary>
    /// 主键
    /// </summary>
    public int id;

    /// <summary>
    /// 字词描述
    /// </summary>
    public string content;

    /// <summary>
    /// 字词ID
    /// </summary>
    public int wordid;
}
