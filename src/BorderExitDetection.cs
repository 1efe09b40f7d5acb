/*
 * Reports to the scene manager when the on-foot player or the player's car enters this trigger,
 * passing "Person" or "Car".
 */
using UnityEngine;

public class BorderExitDetection : MonoBehaviour
{
    TheSceneManagerScript manager;

	// Use this for initialization
	void Start ()
    {
        manager = StaticClasses.theSceneManagerScript;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Equals("PlayerFPS"))
        {
            manager.BorderExited("Person");
            return;
        }
        else
        {
            // Colliders with no parent can't be the car, because the car is recognised only by its
            // parent object's name.
            if (other.transform.parent == null)
                return;
            if (other.transform.parent.gameObject.name.Equals("PlayerCar"))
            {
                manager.BorderExited("Car");
            }
        }
    }

}
