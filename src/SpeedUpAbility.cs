using System;
using UnityEngine;

[Serializable]
public class SpeedUpAbility : CustomAbility
{
    public SpeedUpAbility() { }

    public override void AddAbility()
    {
        curent++;
    }

    public float GetValue(float speed)
    {
        return speed + ((speed / 100) * GetProcent());
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}
