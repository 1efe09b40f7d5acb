using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Holds the waypoint of circuit that its car heads for, and moves on to the next once the car
    /// reaches it. At the route's end the car is put on carRespawnWaypointIndex and goes on from
    /// there. CarMovement does the driving.
    /// </summary>
    public class WaypointProgressTracker : MonoBehaviour
    {
        public WaypointCircuit circuit;
        public int sceneStartWaypointIndex;
        public int carRespawnWaypointIndex;
        public float reachedDistance = 1f;

        public int progressNum;
        public Transform target;

        void Update()
        {
            if (circuit == null) { return; }

            target = circuit.GetWaypoint(progressNum);
            if (CarMovement.HasReached(transform, target.position, reachedDistance))
            {
                progressNum++;
                if (progressNum == circuit.Length)
                {
                    PutOnWaypoint(carRespawnWaypointIndex);
                }
                target = circuit.GetWaypoint(progressNum);
            }
        }

        /// <summary>
        /// Puts the car on a waypoint, facing the next one, and heads it there.
        /// </summary>
        public void PutOnWaypoint(int index)
        {
            progressNum = (index + 1) % circuit.Length;
            target = circuit.GetWaypoint(progressNum);
            transform.position = circuit.GetWaypoint(index).position;
            transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
        }
    }
}
