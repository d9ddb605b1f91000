/*
 * Draws a straight route between two points at a fixed height and, while shown, scrolls its
 * texture to animate it.
 */
using UnityEngine;

public class LineWay : MonoBehaviour
{
    public LineRenderer lineRenderer;
    bool activeSelf;
    float offsetX;
    public void SetWay(Vector3 start, Vector3 end)
    {
        start = new Vector3(start.x, 0.6f, start.z);
        end = new Vector3(end.x, 0.6f, end.z);
        lineRenderer.SetPosition(0, start);
        lineRenderer.SetPosition(1, end);
        SetAcrive(true);
    }
    public void Update()
    {
        if (activeSelf)
        {
            offsetX -= Time.deltaTime * 2;
            // sharedMaterial changes the material asset itself, so every renderer using it scrolls
            // too.
            lineRenderer.sharedMaterial.mainTextureOffset = new Vector2(offsetX, 0);
        }

    }
    public void SetAcrive(bool value)
    {
        activeSelf = value;
        lineRenderer.enabled = value;
    }
}
