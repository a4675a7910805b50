/// <summary>
/// The dressing room's open tab.
/// </summary>
public enum CurrentClothState
{
    Head,
    Body,
    Decor
}
