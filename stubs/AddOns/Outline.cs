// Stands in for the outline-effect asset's Outline component (draws an outline around a mesh; here its state only).
using UnityEngine;

public class Outline : MonoBehaviour
{
    public Color OutlineColor = Color.white;
}
