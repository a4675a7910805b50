/*
 * Serializable row of story text that holds a story id reference, a position index and the text
 * itself, behind plain properties.
 */
using System;

/// <summary>
/// overview:故事内容表 
/// </summary>
[Serializable]
public class SzStoryContent
{
    private int id;
    /// <summary>
    /// 关联故事表
    /// </summary>
    private int storyId;
    /// <summary>
    /// 故事描述序号
    /// </summary>
    private int index;
    /// <summary>
    /// 故事描述内容
    /// </summary>
    private string content;

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public int StoryId
    {
        get { return storyId; }
        set { storyId = value; }
    }

    /// <summary>
    /// Index is stored as given, so neither ordering nor uniqueness within one story is enforced by
    /// this class.
    /// </summary>
    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    public string Content
    {
        get { return content; }
        set { content = value; }
    }
}
