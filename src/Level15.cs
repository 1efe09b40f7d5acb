/*
 * Sets up the passing level when the scene starts. The parking mark is placed at child 6 of the
 * "Level<n>" holder. Every tagged car with a CarMovement is then shuffled: the first three are
 * parked at children 3 to 5 with movement and tracking off, and the rest drive the Waypoints3
 * circuit, starting from children 7 onward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class Level15 : LevelParent //Passing
{
    GameObject levelSpecificHolder;

    // Use this for initialization
    void Start()
    {
        int level = StaticClasses.LevelScene;
        levelSpecificHolder = GameObject.Find("Level" + level);

        /////////////Setting AI car positions/behaviors////////////////////
        Transform[] ai1 = new Transform[3];
        // These are the parked slots, filled in order by the first three shuffled cars.
        ai1[0] = levelSpecificHolder.transform.GetChild(3); //position of ai1
        ai1[1] = levelSpecificHolder.transform.GetChild(4);
        ai1[2] = levelSpecificHolder.transform.GetChild(5);

        /////////////Setting parking mark position////////////////////

        Transform target = levelSpecificHolder.transform.GetChild(6);
        GameObject parkingMark = GameObject.Find("ParkingMark");
        StaticClasses.setPosAndRot(parkingMark, target);
        parkingMark.transform.localScale = target.localScale;


        //////////Randomizing positions of traffic cars////////////////////

        List<GameObject> trafficCars = new List<GameObject>();
        GameObject[] trafficCarsInScene = GameObject.FindGameObjectsWithTag("TrafficCar");
        foreach (GameObject car in trafficCarsInScene)
        {
            if (car.GetComponent<CarMovement>() != null)
            {
                trafficCars.Add(car);
            }
        }

        // The list is shuffled in place by swapping each position n, from the end down, with a
        // random index from 0 to n. Random.Range with int arguments excludes its upper bound.
        int n = trafficCars.Count;
        while (n > 0)
        {
            n -= 1;
            int rand = Random.Range(0, n + 1);
            GameObject value = trafficCars[rand];
            trafficCars[rand] = trafficCars[n];
            trafficCars[n] = value;
        }

        // At least three traffic cars are needed. Because the list is shuffled, any car, not only
        // a named one, may end up parked.
        for (int i = 0; i < 3; ++i)
        {
            StaticClasses.setPosAndRot(trafficCars[i], ai1[i]);

            trafficCars[i].GetComponent<CarMovement>().enabled = false;
            trafficCars[i].GetComponent<WaypointProgressTracker>().enabled = false;
        }

        // Each moving car gets its own spawn child. With five cars, children 7 and 8 are used, so
        // the holder must have that many children.
        Transform[] trafficCons = new Transform[trafficCars.Count - 3];
        for (int k = 0; k < trafficCons.Length; ++k)
        {
            trafficCons[k] = levelSpecificHolder.transform.GetChild(7 + k);
        }

        WaypointCircuit waypoints = GameObject.Find("Waypoints3").GetComponent<WaypointCircuit>();

        for (int j = 3; j < trafficCars.Count; ++j)
        {
            WaypointProgressTracker wpt = trafficCars[j].GetComponent<WaypointProgressTracker>();
            wpt.circuit = waypoints;
            // Tracker and movement are switched on explicitly, so these cars move whatever enabled
            // state they had in the scene.
            wpt.enabled = true;
            trafficCars[j].GetComponent<CarMovement>().enabled = true;
            StaticClasses.setPosAndRot(trafficCars[j], trafficCons[j - 3]);
        }
    }
}
