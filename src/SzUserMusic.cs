/*
 * Serializable per-user music row holding a long user id, a music id, an operation code, sync and
 * playing flags, and an optional SzMusic entity. Each value sits behind a plain property.
 */
using UnityEngine;
using System;

/// <summary>
/// overview:用户音乐表 
/// </summary>
[Serializable]
public class SzUserMusic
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
    /// 音乐ID
    /// </summary>
    private int musicId;

    /// <summary>
    /// 操作 1参与 2获取
    /// </summary>
    private int operation;
    /// <summary>
    /// 是否已经同步
    /// </summary>
    private bool isAlreadySyn;

    /// <summary>
    ///正在播放中
    /// </summary>
    private bool isView;
    /// <summary>
    /// 音乐实体
    /// </summary>
    private SzMusic music;

    /// <summary>
    /// Music is set independently of MusicId, so the two are not kept matched here and Music may be
    /// null.
    /// </summary>
    public SzMusic Music
    {
        get { return music; }
        set { music = value; }
    }

    public bool IsView
    {
        get
        {
            return isView;
        }

        set
        {
            isView = value;
        }
    }

    /// <summary>
    /// IsAlreadySyn is only a stored flag; setting or clearing it around a sync is left to the
    /// callers.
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

    /// <summary>
    /// UserId is a long, the same type as UserInfo.ServerUserId.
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

    public int MusicId
    {
        get
        {
            return musicId;
        }

        set
        {
            musicId = value;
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
}
