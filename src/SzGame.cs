using System;

/// <summary>
/// overview:游戏表 
/// </summary>
[Serializable]
public class SzGame
{
    /// <summary>
    /// 主键
    /// </summary>
    private int id;
    /// <summary>
    /// 道具对应id
    /// </summary>
    private int propsId;
    /// <summary>
    /// 字对应id
    /// </summary>
    private int wordId;
    /// <summary>
    /// 游戏名称
    /// </summary>
    private string gameName;

    /// <summary>
    /// Primary key; PropsId and WordId point to the item and the character the game belongs to.
    /// </summary>
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public int PropsId
    {
        get { return propsId; }
        set { propsId = value; }
    }

    public int WordId
    {
        get { return wordId; }
        set { wordId = value; }
    }

    public string GameName
    {
        get { return gameName; }
        set { gameName = value; }
    }
}
