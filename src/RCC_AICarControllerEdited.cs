using UnityEngine;
using UnityStandardAssets.Utility;

/// <summary>
/// Drives a traffic car along its route from currentWaypoint, on to the next at each and round
/// again after the last, while enabled and controlWithAI. Inside a brake zone's box it keeps to
/// that zone's targetSpeed until it leaves.
/// </summary>
public class RCC_AICarControllerEdited : MonoBehaviour
{
    public WaypointCircuit route;
    public int currentWaypoint = 0;
    public bool controlWithAI = false;
    public float maximumSpeed = 60f;    // km/h
    public float reachedDistance = 2f;
    public float speed;                 // km/h, this frame

    private RCC_AIBrakeZone[] brakeZones;

    void Start()
    {
        brakeZones = FindObjectsOfType<RCC_AIBrakeZone>();
    }

    void Update()
    {
        if (!controlWithAI) { return; }

        speed = maximumSpeed;
        foreach (RCC_AIBrakeZone zone in brakeZones)
        {
            // A point inside the box is its own closest point.
            if (zone.GetComponent<BoxCollider>().ClosestPoint(transform.position) == transform.position)
            {
                speed = zone.targetSpeed;
            }
        }

        Transform waypoint = route.GetWaypoint(currentWaypoint);
        CarMovement.DriveTowards(transform, waypoint.position, speed / 3.6f);
        if (CarMovement.HasReached(transform, waypoint.position, reachedDistance))
        {
            currentWaypoint = (currentWaypoint + 1) % route.Length;
        }
    }
}
