using UnityEngine;
using System;

/// <summary>
/// overview:诗词表 
/// </summary>
[Serializable]
public class SzPoetry
{
    /// <summary>
    /// 主键
    /// </summary>
    private int id;

    /// <summary>
    /// 名字
    /// </summary>
    private string name;
    /// <summary>
    /// 资源路径
    /// </summary>
    private string url;
    /// <summary>
    /// 排序
    /// </summary>
    private int sort;

    /// <summary>
    /// 是否需要购买
    /// </summary>
    private bool isneedbuy;

    /// <summary>
    /// Primary key of the poem row.
    /// </summary>
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    /// <summary>
    /// Path of the poem resource.
    /// </summary>
    public string Url
    {
        get { return url; }
        set { url = value; }
    }

    /// <summary>
    /// Display order of the poem.
    /// </summary>
    public int Sort
    {
        get { return sort; }
        set { sort = value; }
    }

    /// <summary>
    /// True when the poem must be bought before use.
    /// </summary>
    public bool Isneedbuy
    {
        get { return isneedbuy; }
        set { isneedbuy = value; }
    }
}
