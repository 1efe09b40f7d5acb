using UnityEngine;

public class CarCollisionLimit : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}


    /// <summary>
    /// Called by Unity when this object's CharacterController moves into a collider.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.gameObject.name == "CarCollider")
        {
        }
    }



}
