/// <summary>
/// How a random animation step ends.
/// </summary>
public enum AnimaEndType
{
    Move,
    Rotate,
    Wait,
    Infinite
}
