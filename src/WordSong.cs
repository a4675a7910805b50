using UnityEngine;
using System;

/// <summary>
/// overview:字型歌表 
/// </summary>
[Serializable]
public class WordSong
{
    /// <summary>
    /// 主键
    /// </summary>
    public int id;

    /// <summary>
    /// 字型id
    /// </summary>
    public int wordid;

    /// <summary>
    /// 词语
    /// </summary>
    public string content;

    /// <summary>
    /// 拼音
    /// </summary>
    public string pinyin;
}
