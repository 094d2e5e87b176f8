// Stand-in for the Unity engine (UnityEngine): NavMeshAgent walking straight toward its destination, NavMeshObstacle, NavMesh and NavMeshPath.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public float baseOffset;
        public Vector3 velocity;
        Vector3 target;
        bool hasTarget;
        bool stopped;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Engine.Log("Error: \"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            hasTarget = true;
            return true;
        }

        public void Stop()
        {
            stopped = true;
            velocity = Vector3.zero;
        }

        void OnEnable()
        {
            hasTarget = false;
            stopped = false;
            velocity = Vector3.zero;
        }

        void Update()
        {
            if (!hasTarget || stopped)
            {
                return;
            }
            Vector3 to = target - transform.position;
            float left = to.magnitude;
            float step = speed * Time.deltaTime;
            if (left <= 0f || step <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 dir = to / to.magnitude;
            transform.position = transform.position + dir * (step < left ? step : left);
            velocity = dir * speed;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (flat != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }
    }

    public class NavMeshObstacle : Behaviour
    {
    }

    public sealed class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// This always returns true with a straight two-corner path and ignores areaMask, while
        /// Unity plans a route over the baked NavMesh and can return false when no path exists.
        /// </summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }
}
