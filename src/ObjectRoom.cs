/*
 * Serializable description of a placeable room object with a size footprint and several prefab
 * variants. It can return a random variant directly, or record the chosen variant as a
 * ProceduralGameObject that holds this entry's index together with the variant number and pose.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectRoom
{
    public string name;
    public int index;
    public GameObject[] verius;

    public bool networkObject;

    public Material materailOnPlane;

    public int width;
    public int height;
    public bool MayStay(int width, int height)
    {
        // The object fits when both of its sizes are at most the space offered, with equality
        // allowed, so a 2×3 object fits a 2×3 space.
        if (this.width <= width && this.height <= height)
        {
            return true;
        }

        return false;
    }

    public GameObject GetObject()
    {
        // The int overload of Random.Range excludes its upper bound, so any variant index can be
        // returned.
        int i = UnityEngine.Random.Range(0, verius.Length);
        return verius[i];
    }


    public GameObject GetObject(int index)
    {
        return verius[index];
    }


    public ProceduralGameObject GetProceduralGameObject(Vector3 pos, Quaternion rot)
    {
        int i = UnityEngine.Random.Range(0, verius.Length);

        return new ProceduralGameObject(index, i, pos, rot);
    }
    
}
