using System;

/// <summary>
/// One dialogue line of a task; talkType says when it is shown.
/// </summary>
[Serializable]
public class SzNPCTaskTalk
{
    public int id;
    public int taskid;
    public NPCTalkType talkType;
    /// <summary>
    /// 对话角色
    /// </summary>
    public int talkRole;
    /// <summary>
    /// 对话角色表情，播放角色动画名称
    /// </summary>
    public int talkRoleEmoji;
    public string content;
}

/// <summary>
/// Values start at 1, so a default 0 matches no stage.
/// </summary>
public enum NPCTalkType
{
    /// <summary>
    /// 任务开始对话
    /// </summary>
    一开始 = 1,
    /// <summary>
    /// 任务完成对话
    /// </summary>
    完成 = 2,
    /// <summary>
    /// 任务无法完成对话
    /// </summary>
    无法完成 = 3
}
