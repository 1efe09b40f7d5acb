/*
 * Plays the Open trigger on the entry gate's Animator when a collider tagged PlayerCar enters this
 * trigger.
 */
using UnityEngine;

public class ParkingGateEntryController : MonoBehaviour
{
    GameObject entryGate;

    void Start()
    {
        // Found once by name at Start; OnTriggerEnter relies on this reference.
        entryGate = GameObject.Find("EntryToParkingGate");
    }


    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("OnTriggerEntry is called!");
        if (other.gameObject.tag == "PlayerCar")
        {
            entryGate.GetComponent<Animator>().SetTrigger("Open");
        }
    }
}
