/*
 * Wraps a serializable list of enemy objects, exposing its count and a read-only indexer that
 * forward directly to the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EnemyCount
{
    public List<GameObject> enemy;

    public int Count
    {
        get
        {
            return enemy.Count;
        }
    }

    public GameObject this[int i] {

        get
        {
            return enemy[i];
        }
    }

}
