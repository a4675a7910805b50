/// <summary>
/// Writing settings for one character; auto and write are int flags.
/// </summary>
public class WordWrite
{
    /// <summary>
    /// 主键
    /// </summary>
    public int id;
    /// <summary>
    /// 关联的字ID
    /// </summary>
    public int wordid;
    /// <summary>
    /// 是否自动
    /// </summary>
    public int auto;
    /// <summary>
    /// 是否可手动
    /// </summary>
    public int write;
    /// <summary>
    /// X位移
    /// </summary>
    public int offsetx;
    /// <summary>
    /// Y位移
    /// </summary>
    public int offsety;
}
