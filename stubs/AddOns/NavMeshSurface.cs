// Stands in for Unity's NavMeshComponents NavMeshSurface (bakes a navigation mesh; here it remembers that it was built).
namespace UnityEngine.AI
{
    public class NavMeshSurface : MonoBehaviour
    {
        public int buildCount;

        public void BuildNavMesh()
        {
            buildCount++;
            Debug.Log("NavMeshSurface: navigation mesh built on " + name);
        }
    }
}
