/// <summary>
/// sz_props.itemtype. Clothes are types 2, 3 and 5 (hat, clothes, shoes, as sz_user_dragon.props_type);
/// ItemType_n and Clothes, Fragment, Bag are the names the queries for all clothes use for them.
/// </summary>
public enum ItemType
{
    Food = 1,
    Head = 2,
    Body = 3,
    Use = 4,
    Shoes = 5,
    Toy = 6,
    HollowToys = 7,
    ItemType_2 = 2,
    ItemType_3 = 3,
    ItemType_5 = 5,
    Clothes = 2,
    Fragment = 3,
    Bag = 5
}
