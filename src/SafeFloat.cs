/*
 * A float kept masked in memory: the bits of the value XOR a key drawn per instance. Both are
 * serialized, so a JSON copy reads back to the same value.
 */
using System;
using UnityEngine;

[Serializable]
public struct SafeFloat
{
    static System.Random random = new System.Random();

    [SerializeField]
    int masked;
    [SerializeField]
    int key;

    public SafeFloat(float value)
    {
        key = random.Next(int.MinValue, int.MaxValue);
        masked = BitConverter.SingleToInt32Bits(value) ^ key;
    }

    public float Value
    {
        get
        {
            return BitConverter.Int32BitsToSingle(masked ^ key);
        }
        set
        {
            masked = BitConverter.SingleToInt32Bits(value) ^ key;
        }
    }

    public static implicit operator float(SafeFloat safe)
    {
        return safe.Value;
    }

    public static SafeFloat operator +(SafeFloat a, float b)
    {
        return new SafeFloat(a.Value + b);
    }

    public static SafeFloat operator -(SafeFloat a, float b)
    {
        return new SafeFloat(a.Value - b);
    }
}
