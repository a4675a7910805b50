using UnityEngine;
using System;

/// <summary>
/// overview:字卡表 
/// </summary>
[Serializable]
public class WordCard
{
    /// <summary>
    /// 主键
    /// </summary>
    public int id;

    /// <summary>
    /// 字ID
    /// </summary>
    public int wordid;

    /// <summary>
    /// 字描述
    /// </summary>
    public string content;

    /// <summary>
    /// 拼音
    /// </summary>
    public string pinyin;

    /// <summary>
    /// 素材是否使用老图
    /// </summary>
    public string useoldimage;
}
