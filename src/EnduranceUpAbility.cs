/*
 * Cuts an offset by the level's percent; at 10%, 30 becomes 27.
 */
using System;
using UnityEngine;

[Serializable]
public class EnduranceUpAbility : CustomAbility
{
    public EnduranceUpAbility() { }

    public float GetValue(float offset)
    {
        return offset - ((offset / 100) * GetProcent());
    }
}
