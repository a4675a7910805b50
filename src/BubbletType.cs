/// <summary>
/// What a tap on the dragon's bubble does (dragonrandoms.bubbletype).
/// </summary>
public enum BubbletType
{
    Link,
    OpenUI
}
