/// <summary>
/// An enemy's weapon: an id, setup with its Enemy, animation and shooting calls.
/// </summary>
public interface IEnemyWeapon
{
    int idWeapon { get; }
    void StartWeapon(Enemy enemy);
    void StartAnimation();
    void StartAnimationAttack();
    void EndAnimationAttack();
    void Shoot();
}
