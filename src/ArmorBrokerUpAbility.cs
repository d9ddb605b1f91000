/*
 * Cuts a value by the level's percent; at 20%, 50 becomes 40.
 */
using System;
using UnityEngine;

[Serializable]
public class ArmorBrokerUpAbility : CustomAbility
{
    public ArmorBrokerUpAbility() { }

    public float GetValue(float minus)
    {
        return minus - ((minus / 100) * GetProcent());
    }
}
