using System;
using UnityEngine;

[Serializable]
public class ArmorUpAbility : CustomAbility
{
    public ArmorUpAbility() { }

    public override void AddAbility()
    {
        curent++;
    }

    public float GetValue(float armor)
    {
        return armor + ((armor / 100) * GetProcent());
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}
