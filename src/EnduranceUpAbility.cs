using System;
using UnityEngine;

[Serializable]
public class EnduranceUpAbility : CustomAbility
{
    public EnduranceUpAbility() { }

    public override void AddAbility()
    {
        curent++;
    }

    public float GetValue(float offset)
    {
        return offset - ((offset / 100) * GetProcent());
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}
