using System;

/// <summary>
/// overview:用户游戏表 
/// </summary>
[Serializable]
public class SzUserGame
{
    /// <summary>
    /// 主键
    /// </summary>
    private int id;

    /// <summary>
    /// 用户id
    /// </summary>
    private int userId;

    /// <summary>
    /// 游戏id
    /// </summary>
    private int gameId;
   
    /// <summary>
    /// Primary key; UserId and GameId mark a game the user owns.
    /// </summary>
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public int UserId
    {
        get { return userId; }
        set { userId = value; }
    }

    public int GameId
    {
        get { return gameId; }
        set { gameId = value; }
    }
}
