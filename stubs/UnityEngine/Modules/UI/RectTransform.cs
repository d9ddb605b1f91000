// Stands in for the Unity engine's RectTransform: a Transform with a UI rectangle's size kept as state.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
