using System;

/// <summary>
/// overview:字表 
/// </summary>
[Serializable]
public class Word
{
    /// <summary>
    /// 主键
    /// </summary>
    public int id;

    /// <summary>
    /// 中文
    /// </summary>
    public string word;

    /// <summary>
    /// 拼音
    /// </summary>
    public string pinyin;

    /// <summary>
    /// 笔画ID
    /// </summary>
    public int bihuaid;

    /// <summary>
    /// 难度等级
    /// </summary>
    public int level;

    /// <summary>
    /// 学习次数
    /// </summary>
    public string learntime;

    /// <summary>
    /// 复习次数
    /// </summary>
    public string reviewtime;

    /// <summary>
    /// 完成学单词后的奖励道具ID
    /// </summary>
    public int rewarditemid;

    /// <summary>
    /// 组合道具的材料ID
    /// </summary>
    public int packageid;

    /// <summary>
    /// 是否可用
    /// </summary>
    public bool iscanuse;

    /// <summary>
    /// 序号
    /// </summary>
    public int sort;
}
