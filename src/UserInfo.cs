using UnityEngine;
using System;

/// <summary>
/// overview:用户信息表 
/// </summary>
[Serializable]
public class UserInfo
{
    /// <summary>
    /// 服务器主键
    /// </summary>
    private long serverUserId;

    /// <summary>
    /// 本地库主键
    /// </summary>
    private int userId;

    /// <summary>
    /// 电话
    /// </summary>
    private string telphone;

    /// <summary>
    /// 姓名
    /// </summary>
    private string name;

    /// <summary>
    /// 性别
    /// </summary>
    private int sex;

    /// <summary>
    /// 年龄
    /// </summary>
    private int age;

    /// <summary>
    /// 头像
    /// </summary>
    private int head;

    /// <summary>
    /// 微信ID
    /// </summary>
    private string wxId;

    /// <summary>
    /// 学习的字之间的号数
    /// </summary>
    private int wordLearnIndex;

    /// <summary>
    /// 邀请码
    /// </summary>
    private string inviteCode;

    /// <summary>
    /// 金币数量
    /// </summary>
    private int coinNum;

    /// <summary>
    /// 是否邀请过
    /// </summary>
    private int isInvited;

    /// <summary>
    /// Id given by the server; it differs from UserId, the local table key.
    /// </summary>
    public long ServerUserId
    {
        get { return serverUserId; }
        set { serverUserId = value; }
    }

    /// <summary>
    /// Local database key, not the id sent to the server.
    /// </summary>
    public int UserId
    {
        get { return userId; }
        set { userId = value; }
    }

    public string Telphone
    {
        get { return telphone; }
        set { telphone = value; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public int Sex
    {
        get { return sex; }
        set { sex = value; }
    }

    public int Age
    {
        get { return age; }
        set { age = value; }
    }

    public int Head
    {
        get { return head; }
        set { head = value; }
    }

    public string WxId
    {
        get { return wxId; }
        set { wxId = value; }
    }

    /// <summary>
    /// Index of the next character to learn.
    /// </summary>
    public int WordLearnIndex
    {
        get { return wordLearnIndex; }
        set { wordLearnIndex = value; }
    }

    public string InviteCode
    {
        get { return inviteCode; }
        set { inviteCode = value; }
    }

    /// <summary>
    /// Coins held; nothing here keeps the value from going negative.
    /// </summary>
    public int CoinNum
    {
        get { return coinNum; }
        set { coinNum = value; }
    }

    /// <summary>
    /// 是否邀请过
    /// </summary>
    public int IsInvited
    {
        get { return isInvited; }
        set { isInvited = value; }
    }
}
