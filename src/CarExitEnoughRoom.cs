/*
 * Counts the colliders inside this trigger, ignoring the on-foot player, so isColliding stays true
 * until the last one leaves. Awake registers the instance globally so other scripts can read it.
 */
using UnityEngine;

public class CarExitEnoughRoom : MonoBehaviour
{

    

    public bool isColliding;
    int collidingCount;

	// Use this for initialization
	void Awake ()
    {
        StaticClasses.carExitEnoughRoom = this;
    }
	
    void OnTriggerEnter (Collider other)
    {
        if (!other.gameObject.name.Equals("PlayerFPS"))
        {
            isColliding = ++collidingCount > 0;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!other.gameObject.name.Equals("PlayerFPS"))
        {
            isColliding = --collidingCount > 0;
        }
    }

}
