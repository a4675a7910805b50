/// <summary>
/// Bubble names parsed from dragonrandoms.bubblename; the name is the bubble's sprite and is
/// compared with the names XiaolongBubbletController opens and UI_MainManager completes.
/// </summary>
public enum BubbletUIType
{
    Map,
    ClothRoom,
    Kitchen,
    Music,
    ToyBox,
    BookShelf,
    Treasure,
    Reel
}
