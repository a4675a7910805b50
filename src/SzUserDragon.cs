/*
 * Serializable per-user row linking a long user id to a props id and a props type. It can also
 * carry the full SzProps object, and each value sits behind a plain get/set property.
 */
using UnityEngine;
using System;

/// <summary>
/// overview:用户道具龙表
/// </summary>
[Serializable]
public class SzUserDragon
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
    /// 道具ID
    /// </summary>
    private int propsId;

    /// <summary>
    /// 龙道具类型
    /// </summary>
    private int propsType;

    /// <summary>
    /// 龙道具对象数据
    /// </summary>
    private SzProps item;

    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    /// <summary>
    /// UserId is a long, the same type as UserInfo.ServerUserId, while the other ids here are ints.
    /// </summary>
    public long UserId
    {
        get
        {
            return userId;
        }

        set
        {
            userId = value;
        }
    }

    public int PropsId
    {
        get
        {
            return propsId;
        }

        set
        {
            propsId = value;
        }
    }

    /// <summary>
    /// PropsType is a raw int code, separate from the ItemType enum held in SzProps.itemtype.
    /// </summary>
    public int PropsType
    {
        get
        {
            return propsType;
        }

        set
        {
            propsType = value;
        }
    }

    /// <summary>
    /// Item is set independently of PropsId, so nothing here keeps the two matched, and Item may be
    /// null.
    /// </summary>
    public SzProps Item
    {
        get
        {
            return item;
        }

        set
        {
            item = value;
        }
    }

}
