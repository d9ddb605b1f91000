// Stands in for the Unity engine's Camera, Screen and QualitySettings: a fixed screen, a simple projection, no drawing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float FieldOfView = 60f;

        // The enabled camera tagged "MainCamera", else the first enabled one, among the active objects of the scene.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        // A perspective projection from the camera's transform onto the fixed screen; z is the depth in world units.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            float depth = Mathf.Abs(local.z) < 0.0001f ? 0.0001f : local.z;
            float focal = Screen.height * 0.5f / Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(Screen.width * 0.5f + local.x * focal / depth, Screen.height * 0.5f + local.y * focal / depth, local.z);
        }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }

        public static int height { get { return 1080; } }

        // No display is here to ask: Unity answers 0 when the dpi is unknown.
        public static float dpi { get { return 0f; } }
    }

    public static class QualitySettings
    {
        static readonly string[] levels = { "Low", "Medium", "High" };
        static int level = 1;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            level = Mathf.Clamp(index, 0, levels.Length - 1);
        }
    }
}
