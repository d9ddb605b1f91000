/// <summary>
/// Kinds of weapon; melee is zero, so it is the default.
/// </summary>
public enum TypeWeapon
{
    melee,
    range
}
