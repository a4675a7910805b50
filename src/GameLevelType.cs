/// <summary>
/// Resource types of the server version list: 2 is a word.
/// </summary>
public class GameLevelType
{
    public class LevelType
    {
        public const int AncientChinese = 2;
    }
}
