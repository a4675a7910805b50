/*
 * Serializable per-user word row holding a long user id, a word id, and review and creation times,
 * all behind plain properties.
 */
using System;

/// <summary>
/// overview:用户字型表 
/// </summary>
[Serializable]
public class SzUserWord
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
    /// 字型ID
    /// </summary>
    private int wordId;

    /// <summary>
    /// 评审时间
    /// </summary>
    private int reviewTime;

    /// <summary>
    /// 创建时间
    /// </summary>
    private int createAt;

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
    /// UserId is a long, while WordId and the times are ints.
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

    public int WordId
    {
        get
        {
            return wordId;
        }

        set
        {
            wordId = value;
        }
    }

    /// <summary>
    /// ReviewTime and CreateAt are ints, so any time value stored in them must fit in 32 bits, and
    /// no unit is fixed by this class.
    /// </summary>
    public int ReviewTime
    {
        get
        {
            return reviewTime;
        }

        set
        {
            reviewTime = value;
        }
    }

    public int CreateAt
    {
        get
        {
            return createAt;
        }

        set
        {
            createAt = value;
        }
    }
}
