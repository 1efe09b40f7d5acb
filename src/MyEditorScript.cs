using UnityEngine;

[ExecuteInEditMode]
public class MyEditorScript : MonoBehaviour
{
    int again;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        GameObject [] allCars = GameObject.FindGameObjectsWithTag("TrafficCar");
        foreach (var car in allCars)
        {
            print(car.name);
        }

        // Turns itself off after the first frame, so the tag list prints once per enable.
        enabled = false;


    }
}
