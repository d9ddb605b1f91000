/// <summary>
/// Kinds of clothing item, numbered from zero in declaration order.
/// </summary>
public enum TypeClothes
{
    backpack,
    headdress,
    jacket,
    pants,
    boots
}
