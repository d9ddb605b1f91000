using System;
using UnityEngine;

/// <summary>
/// One ability of the player: curent is its level, value holds the percent each level gives
/// (value[0] is level 0), so the last level is value.Length - 1.
/// </summary>
[Serializable]
public class CustomAbility
{
    public int curent = 0;
    public int[] value = new int[] { 0, 10, 20, 30, 40, 50 };

    public CustomAbility() { }

    public virtual void AddAbility()
    {
        curent++;
    }

    public virtual int GetLengtn()
    {
        return value.Length;
    }

    public int GetProcent()
    {
        return value[curent];
    }

    public int GetNextProcent()
    {
        return value[curent + 1];
    }

    /// <summary>
    /// Applies the level where the ability keeps its effect in the player's values; most abilities
    /// are read through GetValue instead and have nothing to apply.
    /// </summary>
    public virtual void Update()
    {
    }
}
