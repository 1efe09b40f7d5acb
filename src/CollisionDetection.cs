/*
 * Marks the player's car as damaged and tells the scene manager when the car hits a non-trigger
 * collider. Any pedestrian that is hit is also queued in the manager's CharactersToReset list.
 */
using UnityEngine;

public class CollisionDetection : MonoBehaviour {
    public TheSceneManagerScript manager;
    public MobileCarController mobileCarController;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other) {
        var col = other;
        // Trigger colliders are skipped, so only solid contacts count as damage.
        if (col != null && col.isTrigger)
            return;

        if (other.gameObject.tag == "Pedestrian")
        {
            StaticClasses.theSceneManagerScript.CharactersToReset.Add(other.gameObject.GetComponent<NavMeshMover>());
        }
        mobileCarController.isDamaged = true;
        Debug.Log("PLayer car collided object name: " + other.gameObject.name);
        manager.CarIsDamaged();
    }
}
