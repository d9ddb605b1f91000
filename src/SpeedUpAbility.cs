/*
 * Raises speed by the level's percent; at 50%, 4 becomes 6.
 */
using System;
using UnityEngine;

[Serializable]
public class SpeedUpAbility : CustomAbility
{
    public SpeedUpAbility() { }

    public float GetValue(float speed)
    {
        return speed + ((speed / 100) * GetProcent());
    }
}
