// Stand-in for UnityEngine.AI navigation and Unity.AI.Navigation.NavMeshSurface (Unity engine): no mesh; paths are straight lines and agents move straight to their destination.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.Set(sourcePosition, targetPosition);
            return true;
        }
    }

    public enum NavMeshPathStatus
    {
        PathComplete = 0
    }

    public class NavMeshPath
    {
        private Vector3[] cornerArray = new Vector3[0];

        public Vector3[] corners => (Vector3[])cornerArray.Clone();

        public NavMeshPathStatus status => NavMeshPathStatus.PathComplete;

        internal void Set(Vector3 from, Vector3 to)
        {
            cornerArray = new[] { from, to };
        }
    }

    // Moves its transform straight toward the destination at speed each frame; pathPending is always false.
    public class NavMeshAgent : MonoBehaviour
    {
        [System.NonSerialized]
        private Vector3 destinationValue;
        [System.NonSerialized]
        private bool destinationSet;
        [System.NonSerialized]
        private bool hasPathValue;

        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 velocity;
        public NavMeshPath path = new NavMeshPath();

        public Vector3 destination
        {
            get => destinationSet ? destinationValue : transform.position;
            set => SetDestination(value);
        }

        public bool hasPath => hasPathValue;

        public bool pathPending => false;

        public float remainingDistance => hasPathValue ? Vector3.Distance(transform.position, destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            destinationValue = target;
            destinationSet = true;
            hasPathValue = true;
            path = new NavMeshPath();
            path.Set(transform.position, target);
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            destinationValue = newPosition;
            hasPathValue = false;
            velocity = Vector3.zero;
            return true;
        }

        private void Update()
        {
            if (!hasPathValue)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 toTarget = destinationValue - transform.position;
            float distance = toTarget.magnitude;
            float travel = Mathf.Min(speed * Time.deltaTime, distance - stoppingDistance);
            if (travel > 0f)
            {
                transform.position += toTarget / distance * travel;
            }
            if (distance - travel <= stoppingDistance + 1E-04f)
            {
                if (stoppingDistance <= 0f)
                {
                    transform.position = destinationValue;
                }
                hasPathValue = false;
                velocity = Vector3.zero;
            }
            else
            {
                velocity = toTarget / distance * speed;
            }
        }
    }
}

namespace Unity.AI.Navigation
{
    // BuildNavMesh only records that it was called: agents need no mesh.
    public class NavMeshSurface : UnityEngine.MonoBehaviour
    {
        public bool IsBuilt { get; private set; }

        public void BuildNavMesh()
        {
            IsBuilt = true;
        }
    }
}
