/*
 * Moves this object across the X/Z plane from the "CameraMove" input axis. Each frame Update reads
 * the axis through JoystickManager.GetAxis, turns it into a target velocity, and eases a smoothed
 * direction toward it. Track then steps toward the offset point, but only on an axis whose offset
 * exceeds its margin. Finally it clamps X and Z to the configured bounds, so height never changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraMoveMap : MonoBehaviour
{
    public float xMargin;
    public float yMargin;

    public Vector2 maxXAndY;
    public Vector2 minXAndY;
    public float speedMove = 10f;
    public float smooth = 1f;
    /// <summary>
    /// Target offset per frame, already scaled to speedMove; zero when there is no input.
    /// </summary>
    public Vector2 delta = default(Vector2);
    /// <summary>
    /// Smoothed version of delta that Track actually uses; it lags behind input so starts and stops
    /// ease in and out.
    /// </summary>
    private Vector2 direction = default(Vector2);

    bool CheckXMargin(Vector3 position)
    {
        return Mathf.Abs(transform.position.x - position.x) > xMargin;
    }

    /// <summary>
    /// Compares the Z distance against yMargin, because the map's 2D "Y" is world Z.
    /// </summary>
    bool CheckZMargin(Vector3 position)
    {
        return Mathf.Abs(transform.position.z - position.z) > yMargin;
    }

    public void OnDrag(Vector2 delta)
    {
        // A zero input stays zero after normalization, so releasing the stick makes delta zero and
        // the camera glides to a halt.
        this.delta = delta.normalized * speedMove;
    }

    public void OnDragEnd()
    {
        delta = default(Vector2);
    }

    private void Update()
    {
        OnDrag(JoystickManager.GetAxis("CameraMove"));
        // With smooth 1 and a 0.02 s frame, direction closes 4% of the gap to delta each frame.
        direction = Vector2.Lerp(direction, delta, 2 * smooth * Time.deltaTime);
        Track(direction);
    }

    void Track(Vector2 direction)
    {
        float targetX = transform.position.x;
        float targetZ = transform.position.z;
        // The target is current position plus the smoothed direction; Y is zeroed here only for
        // the margin tests, which read X and Z.
        Vector3 targetPosition = new Vector3(transform.position.x + direction.x, 0f, transform.position.z + direction.y);

        if (CheckXMargin(targetPosition))
            targetX = Mathf.Lerp(transform.position.x, targetPosition.x, smooth * Time.deltaTime);

        if (CheckZMargin(targetPosition))
            targetZ = Mathf.Lerp(transform.position.z, targetPosition.z, smooth * Time.deltaTime);

        // minXAndY.y and maxXAndY.y bound world Z, matching the X/Y-to-X/Z mapping used above.
        targetX = Mathf.Clamp(targetX, minXAndY.x, maxXAndY.x);
        targetZ = Mathf.Clamp(targetZ, minXAndY.y, maxXAndY.y);

        transform.position = new Vector3(targetX, transform.position.y, targetZ);
    }
}
