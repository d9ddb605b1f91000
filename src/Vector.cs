using UnityEngine;

public static class Vector
{
    /// <summary>
    /// Turns a direction about the Y axis by an angle in radians.
    /// </summary>
    public static Vector3 Rotate(Vector3 direction, float angle)
    {
        float cos = Mathf.Cos(angle);
        float sin = Mathf.Sin(angle);
        return new Vector3(direction.x * cos + direction.z * sin, direction.y, direction.z * cos - direction.x * sin);
    }
}
