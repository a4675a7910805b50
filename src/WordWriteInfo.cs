using System;

/// <summary>
/// overview:字笔顺信息表 
/// </summary>
[Serializable]
public class WordWriteInfo
{
    /// <summary>
    /// 主键
    /// </summary>
    public int id;
    /*字表关联ID*/
    public int wordid;
    /// <summary>
    /// bihuanum is the stroke number; xpos and ypos place that stroke.
    /// </summary>
    public int bihuanum;
    public int xpos;
    public int ypos;
}
