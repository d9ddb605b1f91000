/*
 * Defines levelled skill abilities that scale a game value by the percentage from GetProcent.
 * AddAbility increments curent, and GetLengtn reports the length of value. Each GetValue applies
 * the percentage as a reduction, an increase or a random roll, truncating the result to an
 * integer.
 */
using System;
using UnityEngine;

[Serializable]
public class ProbilityDropUpAbility : CustomAbility
{
    public ProbilityDropUpAbility() { }

    public override void AddAbility()
    {
        curent++;
    }

    public int GetValue(float probility)
    {
        // Reduces by the percentage: 50 at 20 percent gives 50 − 10 = 40, and the int cast drops
        // any fraction.
        return (int)(probility - ((probility / 100) * GetProcent()));
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}

[Serializable]
public class JewAbility : CustomAbility
{
    public JewAbility() { }

    public override void AddAbility()
    {
        curent++;
    }

    public bool GetValue()
    {
        // Random.Range with ints excludes 100, so the roll is 0 to 99 and succeeds on values below
        // the percentage: 30 percent succeeds on 30 of the 100 values.
        int rand = UnityEngine.Random.Range(0, 100);
        return rand >= GetProcent() ? false : true;
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}

[Serializable]
public class MaxWeightUpAbility : CustomAbility
{
    public MaxWeightUpAbility() { }

    public override void AddAbility()
    {
        curent++;
    }

    public int GetValue(float weight)
    {
        // Raises by the percentage: a weight of 80 at 25 percent gives 80 + 20 = 100.
        return (int)(weight + ((weight / 100) * GetProcent()));
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}

[Serializable]
public class StatusWeaponDawnAbility : CustomAbility
{
    public StatusWeaponDawnAbility() { }

    public override void AddAbility()
    {
        curent++;
    }

    public int GetValue(float minus)
    {
        return (int)(minus - ((minus / 100) * GetProcent()));
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}

[Serializable]
public class HandDamageUpAbility : CustomAbility
{
    public HandDamageUpAbility() { }

    public override void AddAbility()
    {
        curent++;
    }

    public int GetValue(int damage)
    {
        // Dividing by 100f keeps the fraction for an int damage. At 10 percent, 45 gives 45 + 4.5
        // = 49.5, cast to 49, whereas integer division would add nothing.
        return (int)(damage + ((damage / 100f) * GetProcent()));
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}

[Serializable]
public class DamageUpAbility : CustomAbility
{
    public DamageUpAbility() { }

    public override void AddAbility()
    {
        curent++;
    }

    public int GetValue(float damage)
    {
        return (int)(damage + ((damage / 100) * GetProcent()));
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}
