// Stands in for the Unity engine's renderers, meshes, materials and sprites: their state only, nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        Material[] materialList = new Material[0];

        public Material[] sharedMaterials
        {
            get { return (Material[])materialList.Clone(); }
            set { materialList = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>
        /// Unity's materials getter gives this renderer its own copies of each material; here the
        /// same Material objects as sharedMaterials come back, so a change to one shows on every
        /// renderer sharing it.
        /// </summary>
        public Material[] materials
        {
            get { return sharedMaterials; }
            set { sharedMaterials = value; }
        }

        public Material sharedMaterial
        {
            get { return materialList.Length > 0 ? materialList[0] : null; }
            set
            {
                if (materialList.Length == 0) materialList = new Material[1];
                materialList[0] = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];

        public int positionCount
        {
            get { return points.Length; }
            set { System.Array.Resize(ref points, Mathf.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return points[index];
        }

        // As Unity, sets as many points as positionCount holds.
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < points.Length && i < positions.Length; i++)
                points[i] = positions[i];
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>
        /// Unity's mesh getter makes this filter its own copy of the shared mesh; here it is the
        /// shared mesh itself.
        /// </summary>
        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class Mesh : Object
    {
        // The instances the last CombineMeshes was given, in order; no geometry is built from them.
        public CombineInstance[] combined = new CombineInstance[0];

        public int subMeshCount { get; set; } = 1;

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
        {
            combined = (CombineInstance[])combine.Clone();
            subMeshCount = mergeSubMeshes ? 1 : combine.Length;
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Sprite : Object
    {
    }
}
