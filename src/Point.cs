/*
 * Integer grid coordinate on the XZ plane, with an optional facing direction. It is used for room
 * positions and for orienting placed objects.
 */
using System;
using UnityEngine;

[Serializable]
public struct Point
{
    public static Point zero = new Point(0,0);

    public int x;
    public int y;
    public Direction direction;

    public Point(int X, int Y)
    {
        this.x = X;
        this.y = Y;
        direction = Direction.none;
    }

    public Point(Vector3 vector)
    {
        // The vector's z becomes y and its height is dropped. The casts truncate toward zero, so
        // (2.7, 5, −1.5) becomes (2, −1).
        this.x = (int)vector.x;
        this.y = (int)vector.z;
        direction = Direction.none;
    }

    public Point(float X, float Y)
    {
        this.x = (int)X;
        this.y = (int)Y;
        direction = Direction.none;
    }

    public Point(int X, int Y, Direction direction)
    {
        this.x = X;
        this.y = Y;
        this.direction = direction;
    }

    public Point(float X, float Y, Direction direction)
    {
        this.x = (int)X;
        this.y = (int)Y;
        this.direction = direction;
    }

    public Quaternion GetQuaternion()
    {
        Vector3 euler = new Vector3(0,0,0);
        // Each facing becomes a yaw about the Y axis: Down is 0°, Right 90°, Up 180° and Left
        // 270°. With no direction it logs the point and returns the identity rotation.
        switch (direction)
        {
            case Direction.Up:
                euler = new Vector3(0,180,0);
                break;
            case Direction.Down:
                euler = new Vector3(0, 0, 0);
                break;
            case Direction.Left:
                euler = new Vector3(0, 270, 0);
                break;
            case Direction.Right:
                euler = new Vector3(0, 90, 0);
                break;
            case Direction.none:
                Debug.Log("WTF " + x + " " + y);
                break;
        }

        return Quaternion.Euler(euler.x, euler.y, euler.z);
    }

    public override bool Equals(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        Point p = (Point)obj;
        // Equality compares only the coordinates, so points that differ only in direction are
        // equal; == and != follow the same rule.
        return (x == p.x) && (y == p.y);
    }

    public override int GetHashCode()
    {
        // Equal points always hash alike. Different points may collide as well, for example (1,2)
        // and (2,1) both give 3.
        return x ^ y;
    }


    public Vector3 ToVector3()
    {
        return new Vector3(x, 0, y);
    }

    public static bool operator ==(Point a, Point b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(Point a, Point b)
    {
        return a.x != b.x || a.y != b.y;
    }

}
