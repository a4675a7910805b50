using UnityEngine;
using System;

/// <summary>
/// overview:手册调色结果 
/// </summary>
[Serializable]
public class SzManualClayResult
{
 
    /// <summary>
    /// Primary key; xpos and ypos are used only in senior mode.
    /// </summary>
    public int id;

    /// <summary>
    /// 关联的手册ID
    /// </summary>
    public int manualid;

    /// <summary>
    /// 在高阶模式下x轴的位置
    /// </summary>
    public int xpos;

    /// <summary>
    /// 在高阶模式下y轴的位置
    /// </summary>
    public int ypos;

}
