using UnityEngine;

/// <summary>
/// On PlayerFPS: remembers the car the player last walked into, so the Enter button
/// (SceneManagerFreeDrive.CarEnter) puts the player in that car.
/// </summary>
public class PlayerEnterCar : MonoBehaviour
{
    public EnterExitManager hittedObjectScript;

    void Awake()
    {
        // Registered in Awake so other scripts can use it from Start on.
        StaticClasses.playerEnterCar = this;
    }

    /// <summary>
    /// The hit collider may be a part of the car, so the car is the hit object or one of its parents.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        EnterExitManager car = hit.gameObject.GetComponentInParent<EnterExitManager>();
        if (car != null)
        {
            hittedObjectScript = car;
        }
    }
}
