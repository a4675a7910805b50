using System;

[Serializable]
public class SzManual
{
    public int id;
    public ManualType manualtype;
}

/// <summary>
/// Manual categories; the enum order fixes their underlying values 0, 1 and 2.
/// </summary>
public enum ManualType
{
    /// <summary>
    /// 灵灵学写类型
    /// </summary>
    lllxx,
    /// <summary>
    /// 一笔一划
    /// </summary>
    ybyh,
    /// <summary>
    /// 动物园捏泥巴
    /// </summary>
    dwy,

}
