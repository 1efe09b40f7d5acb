using UnityEngine;
using UnityStandardAssets.Utility;

/// <summary>
/// Drives a traffic car toward its tracker's waypoint at a steady speed, turning to face it. From its
/// first frame the car heads for its tracker's sceneStartWaypointIndex; at each attempt start it goes
/// back to the pose it had in that frame, the one its level's Start gave it, and heads there again,
/// except that a car whose isThisFirstAttempt is set keeps going, once. A car with no route stays.
/// </summary>
public class CarMovement : MonoBehaviour
{
    public bool isThisFirstAttempt = true;
    public float speed = 8f;    // metres per second

    private WaypointProgressTracker tracker;
    private bool hasFirstPose;
    private Vector3 firstPosition;
    private Quaternion firstRotation;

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
        if (!hasFirstPose || tracker.circuit == null) { return; }
        transform.SetPositionAndRotation(firstPosition, firstRotation);
        HeadForSceneStartWaypoint();
    }

    void Update()
    {
        // Every Start, the level's too, has run before the first frame.
        if (!hasFirstPose)
        {
            hasFirstPose = true;
            firstPosition = transform.position;
            firstRotation = transform.rotation;
            HeadForSceneStartWaypoint();
        }
        if (tracker.target != null)
        {
            DriveTowards(transform, tracker.target.position, speed);
        }
    }

    void HeadForSceneStartWaypoint()
    {
        if (tracker.circuit == null) { return; }
        tracker.progressNum = tracker.sceneStartWaypointIndex;
        tracker.target = tracker.circuit.GetWaypoint(tracker.progressNum);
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
