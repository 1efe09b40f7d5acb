/*
 * Holds a set of AI traffic cars and their recorded starting poses, and can reset them or hide
 * them. ResetCars returns every car to its start and hands the cars to SpawnCars, which releases
 * them one by one, four seconds apart. DisableCars stops any release and deactivates the cars.
 * Awake must run first, because it fills the arrays that are indexed in parallel with trafficCars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrafficManagerScript : MonoBehaviour {

    public GameObject[] trafficCars;
    RCC_AICarControllerEdited[] aiControllers;
    Vector3[] carsPosition;
    Quaternion[] carsRotation;

    // Use this for initialization
    void Awake () {
        aiControllers = new RCC_AICarControllerEdited[trafficCars.Length];
        carsPosition = new Vector3[trafficCars.Length];
        carsRotation = new Quaternion[trafficCars.Length];
        for(int i=0; i<trafficCars.Length; i++)
        {
            aiControllers[i] = trafficCars[i].GetComponent<RCC_AICarControllerEdited>();
            // Cars start with their AI off until SpawnCars enables it.
            aiControllers[i].enabled = false;
            carsPosition[i] = trafficCars[i].transform.position;
            carsRotation[i] = trafficCars[i].transform.rotation;
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ResetCars()
    {
        for (int i = 0; i < trafficCars.Length; i++)
        {
            trafficCars[i].SetActive(true);
            // AI stays off until the coroutine reaches this car, so the car waits at its reset
            // pose.
            aiControllers[i].enabled = false;
            aiControllers[i].currentWaypoint = 0;
            trafficCars[i].transform.SetPositionAndRotation(carsPosition[i], carsRotation[i]);
            trafficCars[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        // Stopping first prevents a second release loop from running alongside the new one.
        StopCoroutine("SpawnCars");
        StartCoroutine("SpawnCars");
    }

    public void DisableCars()
    {
        for (int i = 0; i < trafficCars.Length; i++)
        {
            aiControllers[i].controlWithAI = false;
            aiControllers[i].enabled = false;
            trafficCars[i].transform.SetPositionAndRotation(carsPosition[i], carsRotation[i]);
            trafficCars[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
            trafficCars[i].SetActive(false);
        }
        StopCoroutine("SpawnCars");
    }

    IEnumerator SpawnCars()
    {
        foreach (RCC_AICarControllerEdited ai in aiControllers)
        {
            ai.controlWithAI = true;
            ai.currentWaypoint = 0;
            ai.enabled = true;
            // With 3 cars, the cars are released 0, 4 and 8 seconds after the coroutine starts.
            yield return new WaitForSeconds(4f);
        }
    }

}
