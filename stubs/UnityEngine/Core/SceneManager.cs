// Stands in for the Unity engine's scene management: a load happens at the end of the frame (Engine.Frame).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        readonly int index;

        internal Scene(string name, int buildIndex)
        {
            sceneName = name;
            index = buildIndex;
        }

        public string name { get { return sceneName ?? ""; } }

        public int buildIndex { get { return index; } }

        /// <summary>
        /// True only for the active scene here, whereas Unity reports it for every loaded scene,
        /// additive ones included.
        /// </summary>
        public bool isLoaded { get { return this == Engine.activeScene; } }

        public bool IsValid()
        {
            return !string.IsNullOrEmpty(sceneName);
        }

        public static bool operator ==(Scene lhs, Scene rhs)
        {
            return lhs.name == rhs.name && lhs.index == rhs.index;
        }

        public static bool operator !=(Scene lhs, Scene rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object other)
        {
            return other is Scene && this == (Scene)other;
        }

        public override int GetHashCode()
        {
            return name.GetHashCode() ^ index;
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(Engine.SceneByName(sceneName));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Scene scene = Engine.SceneByIndex(sceneBuildIndex);
            if (!scene.IsValid())
            {
                Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex);
                return;
            }
            Engine.RequestLoad(scene);
        }
    }
}
