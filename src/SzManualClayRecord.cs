using System;

/// <summary>
/// overview:手册橡皮泥效果记录ID
/// </summary>
[Serializable]
public class SzManualClayRecord
{
    /// <summary>
    /// 记录ID
    /// </summary>
    public int id;

    /// <summary>
    /// 结果颜色名称
    /// </summary>
    public string name;

    /// <summary>
    /// 颜色rgb值
    /// </summary>
    public int r;

    /// <summary>
    /// g and b complete the rgb colour together with r.
    /// </summary>
    public int g;

    public int b;
}
