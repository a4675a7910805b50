/// <summary>
/// Kind of a reward shown in the settlement panel.
/// </summary>
public enum ItemSettlement
{
    Item,
    Word,
    Cloth
}
