using UnityEngine;

/// <summary>
/// While an attempt runs, the player's car entering the cylinder hides it and leaving shows it
/// again, so the cylinder doesn't hide the bay while parking. Between attempts it does nothing.
/// </summary>
public class ParkingCylinderRemoveAppear : MonoBehaviour
{
    bool isSceneStarted;
    MeshRenderer meshRenderer;

    void Awake()
    {
        meshRenderer = GetComponent<MeshRenderer>();
    }

    public void setSceneStarted(bool started)
    {
        isSceneStarted = started;
    }

    void OnTriggerEnter(Collider other)
    {
        if (isSceneStarted && IsPlayerCar(other))
        {
            meshRenderer.enabled = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (isSceneStarted && IsPlayerCar(other))
        {
            meshRenderer.enabled = true;
        }
    }

    // Car colliders are matched by their parent's name, as in BorderExitDetection.
    bool IsPlayerCar(Collider other)
    {
        return other.transform.parent != null && other.transform.parent.gameObject.name.Equals("PlayerCar");
    }
}
