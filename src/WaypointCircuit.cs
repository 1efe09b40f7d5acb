using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// A route for the traffic: its children are its waypoints, in order.
    /// </summary>
    public class WaypointCircuit : MonoBehaviour
    {
        public int Length
        {
            get { return transform.childCount; }
        }

        public Transform GetWaypoint(int index)
        {
            return transform.GetChild(index);
        }
    }
}
