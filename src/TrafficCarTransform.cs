using UnityEngine;

public class TrafficCarTransform : MonoBehaviour
{
    public Transform trafficSpawnPosition;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("TrafficTrigger is entered!");
        // Only objects whose parent holds the AI controller are moved back to the spawn point, with
        // their waypoints restarted; a collider with no parent is left alone.
        if (other.gameObject.transform.parent == null)
        {
            return;
        }
        GameObject carObject = other.gameObject.transform.parent.gameObject;
        RCC_AICarControllerEdited carController = carObject.GetComponent<RCC_AICarControllerEdited>();
        if (carController != null)
        {
            carController.currentWaypoint = 0;
            carObject.transform.SetPositionAndRotation(trafficSpawnPosition.position, trafficSpawnPosition.rotation);
        }
    }
}
