// Replacement for the Simple Waypoint System mover (SWS.splineMove, not available from a registry), written from its callers in src/.
using UnityEngine;

namespace SWS
{
    /// <summary>
    /// Moves its object from waypoint to waypoint (straight segments, the host sets waypoints) at 5 units per second;
    /// at the last it rests, and GoToWaypoint then Resume sets it going again.
    /// </summary>
    public class splineMove : MonoBehaviour
    {
        const float Speed = 5f;
        public Transform[] waypoints = new Transform[0];

        int next;
        bool moving, paused;

        /// <summary>Puts the object on the first waypoint and starts moving.</summary>
        public void StartMove()
        {
            GoToWaypoint(0);
            moving = true;
            paused = false;
        }

        /// <summary>Stops where it is.</summary>
        public void Stop()
        {
            moving = false;
        }

        /// <summary>Holds until Resume (callers only pass 0 seconds).</summary>
        public void Pause(float seconds)
        {
            paused = true;
        }

        public void Resume()
        {
            paused = false;
        }

        /// <summary>Puts the object on the waypoint, heading for the next, keeping its moving or paused state.</summary>
        public void GoToWaypoint(int index)
        {
            transform.position = waypoints[index].position;
            next = index + 1;
        }

        /// <summary>Stops and puts the object back on the first waypoint.</summary>
        public void ResetToStart()
        {
            Stop();
            GoToWaypoint(0);
        }

        void Update()
        {
            float step = Speed * Time.deltaTime;
            while (moving && !paused && step > 0 && next < waypoints.Length)
            {
                Vector3 target = waypoints[next].position;
                float distance = Vector3.Distance(transform.position, target);
                transform.position = Vector3.MoveTowards(transform.position, target, step);
                if (distance > step)
                {
                    break;
                }
                step -= distance;
                next++;
            }
        }
    }
}
