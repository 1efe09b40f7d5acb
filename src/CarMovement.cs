using UnityEngine;
using UnityStandardAssets.Utility;

/// <summary>
/// Drives a traffic car toward its tracker's waypoint at a steady speed, turning to face it. At each
/// attempt start the car restarts on its tracker's sceneStartWaypointIndex, except that a car whose
/// isThisFirstAttempt is set keeps the pose its level gave it, once.
/// </summary>
public class CarMovement : MonoBehaviour
{
    public bool isThisFirstAttempt = true;
    public float speed = 8f;    // metres per second

    private WaypointProgressTracker tracker;

    void Awake()
    {
        tracker = GetComponent<WaypointProgressTracker>();
    }

    void OnEnable()
    {
        TheSceneManagerScript.SceneStarted += OnSceneStarted;
    }

    void OnDisable()
    {
        TheSceneManagerScript.SceneStarted -= OnSceneStarted;
    }

    void OnSceneStarted()
    {
        if (isThisFirstAttempt)
        {
            isThisFirstAttempt = false;
            return;
        }
        tracker.PutOnWaypoint(tracker.sceneStartWaypointIndex);
    }

    void Update()
    {
        if (tracker.target != null)
        {
            DriveTowards(transform, tracker.target.position, speed);
        }
    }

    /// <summary>
    /// Moves a car toward a point at speed (metres per second), facing it, on the ground plane: the
    /// height of the point is ignored, as AnimationMovements moves its walkers.
    /// </summary>
    public static void DriveTowards(Transform car, Vector3 point, float speed)
    {
        Vector3 target = new Vector3(point.x, car.position.y, point.z);
        car.LookAt(target);
        car.position = Vector3.MoveTowards(car.position, target, speed * Time.deltaTime);
    }

    public static bool HasReached(Transform car, Vector3 point, float distance)
    {
        return Vector3.Distance(new Vector3(car.position.x, 0, car.position.z), new Vector3(point.x, 0, point.z)) < distance;
    }
}
