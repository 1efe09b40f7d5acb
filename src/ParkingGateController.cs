using UnityEngine;

/// <summary>
/// Holds no logic. The gate is opened by ParkingGateEntryController through its Animator.
/// </summary>
public class ParkingGateController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
