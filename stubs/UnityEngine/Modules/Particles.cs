// Stands in for the Unity engine's ParticleSystem: play state and main module settings, no particles are simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public Color color { get; set; }

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }
        }

        public struct MainModule
        {
            ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.duration; }
            }

            public MinMaxGradient startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }
        }

        float duration = 5f;
        MinMaxGradient startColor = new MinMaxGradient(Color.white);

        public bool isPlaying { get; private set; }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; internal set; }
        public Component colliderComponent { get; internal set; }
    }

    public static class ParticlePhysicsExtensions
    {
        // Nothing simulates particles: the collision that OnParticleCollision reports for this object is its one event.
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            ParticleCollisionEvent e = new ParticleCollisionEvent();
            // The intersection is the object's own position, not a point on its surface where a
            // particle struck, as Unity reports.
            e.intersection = go.transform.position;
            e.colliderComponent = go.GetComponent<Collider>();
            collisionEvents.Add(e);
            return collisionEvents.Count;
        }
    }
}
