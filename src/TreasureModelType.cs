/// <summary>
/// Kinds of object that report themselves to TreasureManager.IsInView.
/// </summary>
public enum TreasureModelType
{
    Animal,
    Chest,
    Stone,
    UnknownBox,
    Toys
}
