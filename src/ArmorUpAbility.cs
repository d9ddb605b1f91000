/*
 * Raises armor by the level's percent; at 20%, 50 becomes 60.
 */
using System;
using UnityEngine;

[Serializable]
public class ArmorUpAbility : CustomAbility
{
    public ArmorUpAbility() { }

    public float GetValue(float armor)
    {
        return armor + ((armor / 100) * GetProcent());
    }
}
