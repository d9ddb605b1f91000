/*
 * An int kept masked in memory: the stored number is the value XOR a key drawn per instance.
 * Both are serialized, so a JSON copy reads back to the same value.
 */
using System;
using UnityEngine;

[Serializable]
public struct SafeInt
{
    static System.Random random = new System.Random();

    [SerializeField]
    int masked;
    [SerializeField]
    int key;

    public SafeInt(int value)
    {
        key = random.Next(int.MinValue, int.MaxValue);
        masked = value ^ key;
    }

    public int Value
    {
        get
        {
            return masked ^ key;
        }
        set
        {
            masked = value ^ key;
        }
    }

    public static implicit operator int(SafeInt safe)
    {
        return safe.Value;
    }

    public static SafeInt operator +(SafeInt a, int b)
    {
        return new SafeInt(a.Value + b);
    }

    public static SafeInt operator -(SafeInt a, int b)
    {
        return new SafeInt(a.Value - b);
    }

    public static SafeInt operator ++(SafeInt a)
    {
        return new SafeInt(a.Value + 1);
    }

    public static SafeInt operator --(SafeInt a)
    {
        return new SafeInt(a.Value - 1);
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}
