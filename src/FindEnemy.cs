/*
 * Keeps the player's targets list in step with objects whose root is tagged Enemy as they enter or
 * leave this sphere trigger; entries are the root transforms.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class FindEnemy : MonoBehaviour
{
    public Player player;

    public void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.tag == "Enemy") { player.targets.Add(other.transform.root); }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.transform.root.tag == "Enemy") { player.targets.Remove(other.transform.root); }
    }
}
