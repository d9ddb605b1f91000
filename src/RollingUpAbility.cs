/*
 * Raises speed by the level's percent; at 30%, 10 becomes 13.
 */
using System;
using UnityEngine;

[Serializable]
public class RollingUpAbility : CustomAbility
{
    public RollingUpAbility() { }

    public float GetValue(float speed)
    {
        return speed + ((speed / 100) * GetProcent());
    }
}
