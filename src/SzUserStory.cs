/*
 * Serializable per-user story row holding a long user id, a story id, an operation code, a sync
 * flag and an optional SzStory entity, all behind plain properties.
 */
using System;

/// <summary>
/// overview:用户故事表 
/// </summary>
[Serializable]
public class SzUserStory
{
    private int id;
    /// <summary>
    /// 用户ID
    /// </summary>
    private long userId;
    /// <summary>
    /// 故事ID
    /// </summary>
    private int storyId;
    /// <summary>
    /// 操作 1参与 2获取
    /// </summary>
    private int operation;

    /// <summary>
    /// 是否已经同步
    /// </summary>
    private bool isAlreadySyn;

    /// <summary>
    /// The related SzStory entity is set independently of storyId and may be null.
    /// </summary>
    private SzStory story;

    public bool IsAlreadySyn
    {
        get { return isAlreadySyn; }
        set { isAlreadySyn = value; }
    }

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public long UserId
    {
        get { return userId; }
        set { userId = value; }
    }

    public int StoryId
    {
        get { return storyId; }
        set { storyId = value; }
    }

    /// <summary>
    /// Any int is accepted here; the field comment lists 1 and 2, but no check enforces them.
    /// </summary>
    public int Operation
    {
        get { return operation; }
        set { operation = value; }
    }

    public SzStory Story
    {
        get { return story; }
        set { story = value; }
    }
}
