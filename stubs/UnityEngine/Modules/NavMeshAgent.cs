// Stand-in for the Unity engine (UnityEngine.AI): a NavMeshAgent with no navigation mesh, going straight to its destination.
namespace UnityEngine.AI
{
    /// <summary>Moves its object straight toward the destination at speed each frame unless stopped.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        /// <summary>Shifts the agent at once by the offset.</summary>
        public void Move(Vector3 offset)
        {
            transform.position += offset;
        }

        /// <summary>Puts the agent at the position at once.</summary>
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }

        void Update()
        {
            Vector3 to = (destination ?? transform.position) - transform.position;
            if (isStopped || to == Vector3.zero)
            {
                return;
            }
            transform.position = Vector3.MoveTowards(transform.position, destination.Value, speed * Time.deltaTime);
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (updateRotation && flat != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }
    }
}
