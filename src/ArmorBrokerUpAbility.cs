using System;
using UnityEngine;

[Serializable]
public class ArmorBrokerUpAbility : CustomAbility
{
    public ArmorBrokerUpAbility() { }

    public override void AddAbility()
    {
        curent++;
    }

    public float GetValue(float minus)
    {
        return minus - ((minus / 100) * GetProcent());
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}
