/*
 * Serializable per-user poetry row holding a long user id, a poetry id, an operation code, a sync
 * flag and an optional SzPoetry entity. Each value sits behind a plain property with no checks.
 */
using UnityEngine;
using System;

/// <summary>
/// overview:用户诗词表 
/// </summary>
[Serializable]
public class SzUserPoetry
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
    /// 诗词ID
    /// </summary>
    private int poetryId;

    /// <summary>
    /// 操作 1参与 2获取
    /// </summary>
    private int operation;

    /// <summary>
    /// 是否已经同步
    /// </summary>
    private bool isAlreadySyn;
    /// <summary>
    /// The related SzPoetry entity is filled independently of poetryId and may be null.
    /// </summary>
    private SzPoetry poetry;

    /// <summary>
    /// IsAlreadySyn is only a stored flag; updating it after a sync is left to the callers.
    /// </summary>
    public bool IsAlreadySyn
    {
        get
        {
            return isAlreadySyn;
        }

        set
        {
            isAlreadySyn = value;
        }
    }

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

    /// <summary>
    /// PoetryId and Poetry are separate, so changing one does not update the other.
    /// </summary>
    public int PoetryId
    {
        get
        {
            return poetryId;
        }

        set
        {
            poetryId = value;
        }
    }

    /// <summary>
    /// Any int is accepted here; the field comment lists 1 and 2, but no check enforces them.
    /// </summary>
    public int Operation
    {
        get
        {
            return operation;
        }

        set
        {
            operation = value;
        }
    }

    public SzPoetry Poetry
    {
        get
        {
            return poetry;
        }

        set
        {
            poetry = value;
        }
    }
}
