using System;

/// <summary>
/// overview:儿歌表 
/// </summary>
[Serializable]
public class SzMusic
{
    /// <summary>
    /// 主键
    /// </summary>
    private int id;
    /// <summary>
    /// 儿歌名字
    /// </summary>
    private string name;
    /// <summary>
    /// 资源路径
    /// </summary>
    private string url;
    /// <summary>
    /// 排序
    /// </summary>
    private int sort;
    /// <summary>
    /// 运行时间
    /// </summary>
    private int runTime;
    /// <summary>
    /// 类型
    /// </summary>
    private int type;

    /// <summary>
    /// Primary key of the song row.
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

    /// <summary>
    /// Path of the audio resource.
    /// </summary>
    public string Url
    {
        get { return url; }
        set { url = value; }
    }

    /// <summary>
    /// 类型 1儿歌 2古诗 3说唱
    /// </summary>
    public int Type
    {
        get { return type; }
        set { type = value; }
    }

    /// <summary>
    /// Display order; lower values are listed first when sorted ascending.
    /// </summary>
    public int Sort
    {
        get { return sort; }
        set { sort = value; }
    }

    /// <summary>
    /// 运行时间
    /// </summary>
    public int RunTime
    {
        get { return runTime; }
        set { runTime = value; }
    }
}
