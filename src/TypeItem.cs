/// <summary>
/// Kinds of item; none is zero, so unset fields read none.
/// </summary>
public enum TypeItem
{
    none,
    weapon,
    food,
    health,
    clothes,
    coin,
    defibrillator
}
