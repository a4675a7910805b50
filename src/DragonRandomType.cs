/// <summary>
/// dragonrandoms.randomtype; any other number is a plain random animation.
/// </summary>
public enum DragonRandomType
{
    EventAnima = 1
}
