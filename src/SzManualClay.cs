using System;

/// <summary>
/// One clay drawing slot of a manual; xPos and yPos place it in senior mode.
/// </summary>
[Serializable]
public class SzManualClay
{
    /// <summary>
    /// ID
    /// </summary>
    public int id;

    /// <summary>
    /// 关联的手册ID
    /// </summary>
    public int manualid;

    /// <summary>
    /// 模式
    /// </summary>
    public ClayMode claymode;

    /// <summary>
    /// 橡皮泥颜色ID
    /// </summary>
    public int groupid;

    /// <summary>
    /// 高阶模式下拼接属性 0未拼好 1拼接完成
    /// </summary>
    public int splicing;

    /// <summary>
    /// 是否已经作画
    /// </summary>
    public bool isdone;
    public int xPos;
    public int yPos;


}

/// <summary>
/// Values start at 1, so a default 0 matches neither mode.
/// </summary>
public enum ClayMode {
	/// <summary>
	/// 创意模式
	/// </summary>
	Creative=1,
	/// <summary>
	/// 高级模式
	/// </summary>
	Senior=2,
	// Steps of a manual's clay (sz_manual_clay column 3): a splicing piece, then shaping gestures.
	Splicing=3,
	ZhuanQuanRou=4,
	ShangXiaCuo=5,
	ZuoYouCuo=6,
	ShangXiaNeiNie=7,
	ShangXiaWaiNie=8,
	ZuoYouNeiNie=9,
	ZuoYouWaiNie=10
}
