/*
 * Holds the room objects set in the inspector and finds one by name or by index, taking the first
 * match in array order.
 */
using UnityEngine;

public class AssetObjectsRoom : MonoBehaviour
{
    public ObjectRoom[] objectsRoom = new ObjectRoom[0];

    public ObjectRoom GetPrefab(string name)
    {
        foreach (ObjectRoom obj in objectsRoom)
        {
            if (obj.name == name)
            {
                return obj;
            }
        }
        Debug.LogWarning("ObjectRoom not found: " + name);
        return null;
    }

    /// <summary>
    /// Each result keeps its name's position, and a name not found leaves null in its slot after a
    /// warning.
    /// </summary>
    public ObjectRoom[] GetPrefab(string[] names)
    {
        ObjectRoom[] objs = new ObjectRoom[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            objs[i] = GetPrefab(names[i]);
        }
        return objs;
    }

    /// <summary>
    /// A missing index gives null, with no warning.
    /// </summary>
    public ObjectRoom GetObjectRoom(int index)
    {
        foreach (ObjectRoom obj in objectsRoom)
        {
            if (obj.index == index)
            {
                return obj;
            }
        }
        return null;
    }
}
