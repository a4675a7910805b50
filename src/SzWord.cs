using UnityEngine;
using System;

/// <summary>
/// overview:字型表 
/// </summary>
[Serializable]
public class SzWord
{
    /// <summary>
    /// 主键
    /// </summary>
    private int id;

    /// <summary>
    /// 序号
    /// </summary>
    private int sort;

    /// <summary>
    /// 中文字
    /// </summary>
    private string word;

    /// <summary>
    /// 拼音
    /// </summary>
    private string pinyin;

    /// <summary>
    /// 笔顺
    /// </summary>
    private int bihuaId;

    /// <summary>
    /// 道具ID
    /// </summary>
    private int propsId;

    /// <summary>
    /// Primary key of the character row.
    /// </summary>
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    /// <summary>
    /// Learning order of the character.
    /// </summary>
    public int Sort
    {
        get { return sort; }
        set { sort = value; }
    }

    public string Word
    {
        get { return word; }
        set { word = value; }
    }

    public string Pinyin
    {
        get { return pinyin; }
        set { pinyin = value; }
    }

    /// <summary>
    /// Id of the stroke-order data.
    /// </summary>
    public int BihuaId
    {
        get { return bihuaId; }
        set { bihuaId = value; }
    }

    /// <summary>
    /// Item awarded for the character.
    /// </summary>
    public int PropsId
    {
        get { return propsId; }
        set { propsId = value; }
    }
}
