using System;

/// <summary>
/// overview:生字本分类功能 
/// </summary>
[Serializable]
public class WordType
{
    
    /// <summary>
    /// Primary key of the category.
    /// </summary>
    public int id;
    /// <summary>
    /// 分类名称
    /// </summary>
    public string name;
}
