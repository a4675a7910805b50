/// <summary>
/// Resource types of the server version list: 2 is a word.
/// </summary>
public class GameModuleType
{
    public const int zipper = 2;
}
