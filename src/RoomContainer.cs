/*
 * Serializable data types for saving or sending a generated level. Rectangle describes a hall by
 * origin and size. RoomContainer is a compact record of a room's size, position, config index,
 * halls and spawned prop descriptors. A ProceduralGameObject descriptor can re-create a prop
 * locally or as a Photon scene object. TORVOROVector stores positions and Euler angles as whole
 * numbers.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

#region Rectangle
[Serializable]
public class Rectangle
{
    public int left, top;
    public int right, bottom;
    public Direction direction;
    public Rectangle(int X, int Y, int Width, int Height, Direction dir)
    {
        // The parameters are stored as they are, so right holds a width and bottom a height, not
        // edge coordinates.
        left = X;
        top = Y;
        right = Width;
        bottom = Height;
        direction = dir;
    }
    public Vector3 GetCenter()
    {
        // For left = 2 and right = 4, the center x is 2 + 3 / 2f = 3.5. The float division keeps
        // the half-cell center.
        return new Vector3(left + (right - 1) / 2f, 0, top + (bottom - 1) / 2f);
    }

    public bool TrueRectangle()
    {
        // A rectangle counts as real only when both of its sizes are positive.
        return right > 0 && bottom > 0;
    }
}
#endregion

#region Container
[Serializable]
public class RoomContainer
{
    public byte width, height;
    public Point position;

    public byte indexConfig;
    public List<Rectangle> halls = new List<Rectangle>();
    public List<ProceduralGameObject> gameObjects = new List<ProceduralGameObject>();
    public bool completly;

    public RoomContainer(int _widht, int _height, Point _position)
    {
        // The byte cast keeps only the low 8 bits in the default unchecked context. A width of 300
        // would be stored as 44.
        width = (byte)_widht;
        height = (byte)_height;
        position = _position;
    }

    public Vector2 getPosition(float offset)
    {
        return new Vector2(position.x / offset, position.y / offset);
    }
}

[Serializable]
public class RoomContainerList
{
    public RoomContainer[] roomContainers;

    public RoomContainerList(List<RoomContainer> rooms)
    {
        // Every room passed in is changed in place and marked completly before the array is built.
        foreach (var r in rooms)
        {
            r.completly = true;
        }
        roomContainers = rooms.ToArray();
    }
}

[Serializable]
public class ProceduralGameObject
{
    public byte index, verius;
    public TORVOROVector position;
    public TORVOROVector rotation;

    public ProceduralGameObject(int _index, int _verius, Vector3 _pos, Quaternion _rot)
    {
        index = (byte)_index;
        verius = (byte)_verius;
        position = new TORVOROVector(_pos);
        rotation = new TORVOROVector(_rot);
    }

    public static GameObject Instantiate(ProceduralGameObject obj)
    {
        int i = obj.index;
        int v = obj.verius;
        Vector3 pos = obj.position.GetVector3();
        Quaternion rot = obj.rotation.GetQuaternion();
        return UnityEngine.Object.Instantiate(Core.assetObjectsRoom.GetObjectRoom(i).GetObject(v), pos, rot);
    }
    public static GameObject Instantiate(ProceduralGameObject obj, Vector3 pos, Quaternion rot)
    {
        // This overwrites the descriptor's stored transform, so the caller's object keeps the new
        // position and rotation after spawning.
        obj.position = new TORVOROVector(pos);
        obj.rotation = new TORVOROVector(rot);
        return Instantiate(obj);
    }
    public static GameObject InstantiateSceneObject(ProceduralGameObject obj, Vector3 pos, Quaternion rot)
    {
        obj.position = new TORVOROVector(pos);
        obj.rotation = new TORVOROVector(rot);
        return InstantiateSceneObject(obj);
    }
    public static GameObject InstantiateSceneObject(ProceduralGameObject obj)
    {
        int i = obj.index;
        int v = obj.verius;
        // Network spawns are loaded by the resource path "Loot/" plus the prefab name, whatever
        // the prop's kind.
        return PhotonNetwork.InstantiateSceneObject("Loot/" + Core.assetObjectsRoom.GetObjectRoom(i).GetObject(v).name,
            obj.position.GetVector3(), obj.rotation.GetQuaternion(), 0, null);
    }

}


[Serializable]
public class TORVOROVector
{
    public int x, y, z;
    public TORVOROVector(Vector3 pos)
    {
        // The int cast truncates toward zero, so 12.7 becomes 12 and -0.5 becomes 0. Saved
        // positions lose any fractional part.
        x = (int)pos.x;
        y = (int)pos.y;
        z = (int)pos.z;
    }

    public TORVOROVector(Quaternion quaternion)
    {
        // Euler angles are truncated too, so a yaw of 89.9 is restored as 89 degrees.
        Vector3 vec = quaternion.eulerAngles;
        x = (int)vec.x;
        y = (int)vec.y;
        z = (int)vec.z;
    }
    public Vector3 GetVector3()
    {
        return new Vector3(x, y, z);
    }
    public Quaternion GetQuaternion()
    {
        Quaternion q = new Quaternion();
        q.eulerAngles = new Vector3(x, y, z);
        return q;
    }
}
#endregion
