/*
 * Orbits the camera around the Player on its root object, keeping the offset measured in Start.
 * Each frame the "RotateCam" stick's normalized X adds to a target yaw, and the applied yaw eases
 * toward it. The position is that offset rotated by the applied yaw, plus the player's position. A
 * fixed yaw taken in Start is added afterwards, so it turns only the view. After the stick has
 * been idle for timeReset seconds, the target yaw snaps back to the negated player yaw.
 */
using UnityEngine;

public class CameraInventory : MonoBehaviour
{
    public Vector3 offset;
    float _rotationX;
    float rotationX;
    public float speedRot = 1.0f;
    Transform target;
    float timerResetRot;
    public float timeReset = 3.0f;
    bool disactiveRot;

    float _rotationY;
    void Start()
    {
        target = transform.root.GetComponent<Player>().transform;
        offset = transform.position - target.position;
        _rotationX = target.eulerAngles.y * -1;
        _rotationY = target.eulerAngles.y - 180;
    }

    void OnEnable()
    {
        if (Core.player != null)
        {
            _rotationX = Core.player.transform.eulerAngles.y * -1;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        Vector2 dir = JoystickManager.GetAxis("RotateCam");
        TimeReset(dir.normalized);
        dir = dir.normalized * speedRot;
        _rotationX += dir.x;
        // The ease factor is deltaTime*speedRot/2, so at 60 fps with speedRot 1 each frame closes
        // about 0.8% of the remaining gap.
        rotationX = Mathf.Lerp(rotationX, _rotationX, Time.deltaTime * speedRot / 2);
        transform.eulerAngles = new Vector3(0, rotationX, 0);
        transform.position = transform.rotation * offset + target.position;
        transform.eulerAngles += new Vector3(0, _rotationY, 0);
    }

    public void TimeReset(Vector2 dir)
    {
        // The deadline is set only on the first idle frame, so staying idle doesn't keep pushing
        // it forward.
        if (!disactiveRot && dir == Vector2.zero)
        {
            timerResetRot = Time.time + timeReset;
        }
        disactiveRot = (dir == Vector2.zero);
        
        if (disactiveRot && timerResetRot < Time.time)
        {
            if (Core.player != null)
            {
                _rotationX = Core.player.transform.eulerAngles.y * -1;
            }
        }
    }
}
