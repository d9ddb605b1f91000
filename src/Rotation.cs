/*
 * Rotates the object by vector times speed each frame, in local space.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
    public float speed;
    public Vector3 vector;
    public string key;
    public void Update()
    {
        transform.Rotate(vector*speed, Space.Self);
    }
}
