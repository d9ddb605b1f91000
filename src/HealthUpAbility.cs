using System;
using UnityEngine;

[Serializable]
public class HealthUpAbility : CustomAbility
{
    public HealthUpAbility() { }

    public override void AddAbility()
    {
        curent++;
        Update();
    }

    public int GetValue(float health)
    {
        return (int)(health + ((health / 100) * GetProcent()));
    }

    /// <summary>
    /// The player's max health is kept, not read through GetValue, so each level change sets it
    /// from the new game's 100.
    /// </summary>
    public override void Update()
    {
        Core.pis.maxHealth = new SafeFloat(GetValue(100f));
    }
}
