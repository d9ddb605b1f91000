// Stands in for the Unity engine's NavMeshAgent: with no navigation mesh it walks straight toward its destination at its speed.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        bool stopped;
        bool hasPath;
        Vector3 target;

        public Vector3 destination
        {
            get { return hasPath ? target : transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; }
        }

        public bool isStopped
        {
            get { return stopped; }
            set
            {
                if (!IsActive("isStopped")) return;
                stopped = value;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!IsActive("SetDestination")) return false;
            this.target = target;
            hasPath = true;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasPath = false;
            return true;
        }

        bool IsActive(string member)
        {
            if (isActiveAndEnabled) return true;
            Debug.LogError("\"" + member + "\" can only be called on an active agent that has been placed on a NavMesh.");
            return false;
        }

        internal override void EngineUpdate()
        {
            if (stopped || !hasPath) return;
            Vector3 toTarget = target - transform.position;
            float distance = toTarget.magnitude;
            if (distance <= stoppingDistance) return;
            // Moves at full speed from the first frame, unlike Unity's agent, which speeds up and
            // slows down by its acceleration.
            float step = Mathf.Min(speed * Time.deltaTime, distance - stoppingDistance);
            Vector3 direction = toTarget / distance;
            transform.position += direction * step;
            Vector3 flat = new Vector3(direction.x, 0, direction.z);
            // Turns at once to face the horizontal move direction, where Unity's agent turns
            // gradually at its angular speed.
            if (flat.sqrMagnitude > 0.000001f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
