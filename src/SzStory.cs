using System;

/// <summary>
/// overview:故事表 
/// </summary>
[Serializable]
public class SzStory
{
    /// <summary>
    /// 主键
    /// </summary>
    private int id;
    /// <summary>
    /// 故事名字
    /// </summary>
    private string name;
    /// <summary>
    /// 拼音首字母
    /// </summary>
    private string pingyin;
    /// <summary>
    /// 排序
    /// </summary>
    private int sort;
    /// <summary>
    /// 资源下载路径
    /// </summary>
    private string resDownload;

    /// <summary>
    /// Primary key of the story row.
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
    /// Pinyin initials, used for lookup or sorting.
    /// </summary>
    public string Pingyin
    {
        get { return pingyin; }
        set { pingyin = value; }
    }

    public int Sort
    {
        get { return sort; }
        set { sort = value; }
    }

    /// <summary>
    /// Address from which the story resources are downloaded.
    /// </summary>
    public string ResDownload
    {
        get { return resDownload; }
        set { resDownload = value; }
    }
}
