/// <summary>
/// The feature a room object opens on a tap.
/// </summary>
public enum ModelTypeFunctionExtend
{
    Map,
    ClothRoom,
    Kitchen,
    Music,
    ToyBox,
    CYGS,
    Shenhua,
    Poetry,
    Story,
    AR,
    Manual,
    BookShelf
}
