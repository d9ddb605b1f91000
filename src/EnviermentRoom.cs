/*
 * Serializable entry pairing a RoomConfig with a once flag and a probability weight that defaults
 * to 100.
 */
using System;
using UnityEngine;

[Serializable]
public class EnviermentRoom
{
    public RoomConfig config;

    public bool once;

    public int probability = 100;

}
