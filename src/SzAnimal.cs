using System;

/// <summary>
/// overview:动物表 
/// </summary>
[Serializable]
public class SzAnimal
{
    /// <summary>
    /// 主键
    /// </summary>
    private int id;

    /// <summary>
    /// 动物名字
    /// </summary>
    private string name;

    /// <summary>
    /// Primary key of the animal row.
    /// </summary>
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }
}
