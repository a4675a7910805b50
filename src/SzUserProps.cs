using UnityEngine;
using System;
/// <summary>
/// overview:用户道具表 
/// </summary>
[Serializable]
public class SzUserProps {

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
	 /// 道具数量
	 /// </summary>
	private int num;

	 /// <summary>
	 /// 更新时间
	 /// </summary>
	private int updateAt;

	 /// <summary>
	 /// 创建时间
	 /// </summary>
	private int createAt;

    /// <summary>
    /// 排序
    /// </summary>
    private int sort;

    /// <summary>
    /// 道具实体
    /// </summary>
    private SzProps props;

    /// <summary>
    /// Joined item row; null unless the loader fills it.
    /// </summary>
    public SzProps Props
    {
        get { return props; }
        set { props = value; }
    }

    /// <summary>
    /// Display order of the item in the user's bag.
    /// </summary>
    public int Sort
    {
        get { return sort; }
        set { sort = value; }
    }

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

    public int PropsId
    {
        get { return propsId; }
        set { propsId = value; }
    }

    /// <summary>
    /// Count held; nothing here keeps it from going negative.
    /// </summary>
    public int Num
    {
        get { return num; }
        set { num = value; }
    }

    /// <summary>
    /// Timestamps are stored as int values, so they are read as whole-second times.
    /// </summary>
    public int UpdateAt
    {
        get { return updateAt; }
        set { updateAt = value; }
    }

    public int CreateAt
    {
        get { return createAt; }
        set { createAt = value; }
    }
}
