/// <summary>
/// Goods the user can buy; key of Global.dicUserOrder.
/// </summary>
public enum UserOrderType
{
    Word
}
