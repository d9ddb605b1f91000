/*
 * Read-write health with a read-only maximum, an individualHP flag and a transform.
 */
using UnityEngine;

public interface IHealth
{
    float health { get; set; }
    float maxHealth { get; }
    bool individualHP { get; }
    Transform _transform { get; }
}
