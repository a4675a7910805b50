using UnityEngine;
using System;

/// <summary>
/// overview:笔画表 
/// </summary>
[Serializable]
public class WordBihua
{
    /// <summary>
    /// 主键
    /// </summary>
    public int id;

    /// <summary>
    /// 笔画组
    /// </summary>
    public string name;
}
