using UnityEngine;
using System;

/// <summary>
/// overview:用户神话表 
/// </summary>
[Serializable]
public class SzUserShenHua
{
    /// <summary>
    /// 主键
    /// </summary>
    private int id;
    /// <summary>
    /// 用户ID
    /// </summary>
    private long userId;
    /// <summary>
    /// 神话ID
    /// </summary>
    private int shenhuaId;
    /// <summary>
    /// 操作 1参与 2获取
    /// </summary>
    private int operation;

    /// <summary>
    /// 是否已经购买该神话
    /// </summary>
    private bool isbuy;

    /// <summary>
    /// 神话实体
    /// </summary>
    private SzShenHua shenHua;

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    /// <summary>
    /// Server user id, stored as a long.
    /// </summary>
    public long UserId
    {
        get { return userId; }
        set { userId = value; }
    }

    public int ShenhuaId
    {
        get { return shenhuaId; }
        set { shenhuaId = value; }
    }

    /// <summary>
    /// 1 means joined and 2 means obtained.
    /// </summary>
    public int Operation
    {
        get { return operation; }
        set { operation = value; }
    }

    /// <summary>
    /// True once the user has bought this myth.
    /// </summary>
    public bool Isbuy
    {
        get { return isbuy; }
        set { isbuy = value; }
    }

    /// <summary>
    /// Joined myth row; null unless the loader fills it.
    /// </summary>
    public SzShenHua ShenHua
    {
        get { return shenHua; }
        set { shenHua = value; }
    }
}
