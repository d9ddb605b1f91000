using UnityEngine;

/// <summary>
/// Component version of a placeable object entry. It checks whether its footprint fits a given
/// space and picks a random variant, returning only the variant's index.
/// </summary>
public class ProceduralGameObjectContainer : MonoBehaviour
{
    public int index;
    public GameObject[] verius;
    public int width;
    public int height;
    public bool MayStay(int width, int height)
    {
        // A footprint fits when both sizes are at most the offered space, with equality allowed.
        if(this.width <= width && this.height <= height)
        {
            return true;
        }

        return false;
    }

    public int GetObject()
    {
        return UnityEngine.Random.Range(0, verius.Length);
    }

}
