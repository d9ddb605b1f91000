/*
 * A range of numbers, min to max, both included: GetCount draws a float in it, GetInt an int.
 */
using System;
using UnityEngine;

[Serializable]
public class Count
{
    public float min;
    public float max;

    public Count(int min, int max)
    {
        this.min = min;
        this.max = max;
    }

    public Count(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    public float GetCount()
    {
        return UnityEngine.Random.Range(min, max);
    }

    public int GetInt()
    {
        return UnityEngine.Random.Range((int)min, (int)max + 1);
    }
}
