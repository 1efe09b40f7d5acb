using UnityEngine;

/// <summary>
/// Turns the "park here" sign toward the camera it is handed: the scene camera in the preview, the
/// interior camera during an attempt.
/// </summary>
public class LookAtCamera : MonoBehaviour
{
    public Transform cameraTransformToLookAt;

    void Update()
    {
        transform.LookAt(cameraTransformToLookAt);
    }
}
