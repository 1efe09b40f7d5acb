using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>
/// Plays the submit prompt when a collider whose parent is named PlayerCar enters the trigger.
/// </summary>
public class SubmitButtonPrompt : MonoBehaviour
{
    public Animator uiAnimator;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {

        // A collider with no parent is not the car's.
        if (other.gameObject.transform.parent != null && other.gameObject.transform.parent.name.Equals("PlayerCar"))
        {
            uiAnimator.SetTrigger("SubmitPrompt");
        }


    }


}
