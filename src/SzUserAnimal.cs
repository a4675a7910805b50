using System;

/// <summary>
/// overview:用户动物表 
/// </summary>
[Serializable]
public class SzUserAnimal
{
    /// <summary>
    /// 主键
    /// </summary>
    private int id;

    /// <summary>
    /// 用户ID
    /// </summary>
    private int userId;

    /// <summary>
    /// 动物类型 1猫 2猪 3狗  4熊猫 5猴
    /// </summary>
    private int animalType;

    /// <summary>
    /// 动物状态 1出现 2消失 3故事
    /// </summary>
    private int animalState;

    /// <summary>
    /// 1学习场景 2故事场景
    /// </summary>
    private int sceneType;

    /// <summary>
    /// Primary key of the user-animal row.
    /// </summary>
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    /// <summary>
    /// Local user id, kept as an int, while other user tables store a long.
    /// </summary>
    public int UserId
    {
        get { return userId; }
        set { userId = value; }
    }

    /// <summary>
    /// 动物类型 1猫 2猪 3狗  4熊猫 5猴
    /// </summary>
    public int AnimalType
    {
        get { return animalType; }
        set { animalType = value; }
    }

    /// <summary>
    /// 动物状态 1出现 2消失 3故事
    /// </summary>
    public int AnimalState
    {
        get { return animalState; }
        set { animalState = value; }
    }

    /// <summary>
    /// 类型
    /// </summary>
    public int SceneType
    {
        get { return sceneType; }
        set { sceneType = value; }
    }
}
