/// <summary>
/// Receives damage with the IDamage that dealt it, and a Killed call carrying a score.
/// </summary>
public interface IDamage
{
    void DamageMessage(float damage, IDamage killer, bool boom = false);
    void Killed(int score);
}
