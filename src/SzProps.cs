using System;

/// <summary>
/// Item definition; isRepeat, isInfinite and isSyn mark how it can be gained or combined.
/// </summary>
[Serializable]
public class SzProps
{
    /// <summary>
    /// 主键
    /// </summary>
    public int id;
    /// <summary>
    /// 道具名称
    /// </summary>
    public string name;
	/// <summary>
	/// 拼音
	/// </summary>
	public string pinyin;
    /// <summary>
    /// 道具类型
    /// </summary>
    public ItemType itemtype;
    /// <summary>
    /// 是否随机道具
    /// </summary>
    public bool isRandom;
    /// <summary>
    /// 是否重复获取
    /// </summary>
    public bool isRepeat;
    /// <summary>
    /// 是否可重复获取
    /// </summary>
    public bool isInfinite;

    public int price;
    public bool isSyn;
}
