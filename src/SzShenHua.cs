/*
 * Serializable catalog row of id, name, resource path, sort order and a purchase-required flag,
 * each exposed through a plain get/set property.
 */
using UnityEngine;
using System;

/// <summary>
/// overview:神话表 
/// </summary>
[Serializable]
public class SzShenHua
{
    private int id;
    /// <summary>
    /// 神话名字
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

    public string Url
    {
        get { return url; }
        set { url = value; }
    }

    /// <summary>
    /// Sort is stored as given, and this class does no ordering itself.
    /// </summary>
    public int Sort
    {
        get { return sort; }
        set { sort = value; }
    }

    /// <summary>
    /// Isneedbuy only records the flag; nothing in this class checks or changes purchase state.
    /// </summary>
    public bool Isneedbuy
    {
        get { return isneedbuy; }
        set { isneedbuy = value; }
    }
}
