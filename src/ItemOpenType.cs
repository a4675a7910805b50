/// <summary>
/// What an opened chest gives.
/// </summary>
public enum ItemOpenType
{
    UnknowBox,
    Special,
    Item,
    Toys
}
