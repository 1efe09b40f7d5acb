/*
 * Sets up the driving-straight level when the scene starts. Three named AI cars are frozen at
 * children 3 to 5 of the "Level<n>" holder, the parking mark is moved and scaled to child 6, and
 * every other tagged car with a CarMovement is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class Level14 : LevelParent //Driving Straight
{
    GameObject levelSpecificHolder;

    // Use this for initialization
    void Start()
    {
        int level = StaticClasses.LevelScene;
        levelSpecificHolder = GameObject.Find("Level" + level);

        /////////////Setting AI car positions////////////////////
        List<GameObject> trafficCars = new List<GameObject>();
        GameObject[] trafficCarsInScene = GameObject.FindGameObjectsWithTag("TrafficCar");
        // Every tagged car with a CarMovement is collected, enabled or not. The named AI cars
        // therefore start in this list and are removed below.
        foreach (GameObject car in trafficCarsInScene)
        {
            CarMovement carMovement = car.GetComponent<CarMovement>();
            if (carMovement != null)
            {
                trafficCars.Add(car);
            }
        }

        Transform ai2Start = levelSpecificHolder.transform.GetChild(3);
        GameObject ai2 = GameObject.Find("BlueAudi");
        CarMovement aiCarMovement1 = ai2.GetComponent<CarMovement>();

        if (aiCarMovement1 != null)
        {
            aiCarMovement1.enabled = false;
        }

        // This line runs whether or not a CarMovement was found, so each named car must exist, be
        // active and carry a WaypointProgressTracker.
        ai2.GetComponent<WaypointProgressTracker>().enabled = false;

        StaticClasses.setPosAndRot(ai2, ai2Start);
        // Removing the car keeps it from being deactivated at the end. List.Remove changes nothing
        // if the car is not in the list.
        trafficCars.Remove(ai2);

        Transform ai3Start = levelSpecificHolder.transform.GetChild(4);
        GameObject ai3 = GameObject.Find("YellowChevrolet");
        aiCarMovement1 = ai3.GetComponent<CarMovement>();

        if (aiCarMovement1 != null)
        {
            aiCarMovement1.enabled = false;
        }

        ai3.GetComponent<WaypointProgressTracker>().enabled = false;

        StaticClasses.setPosAndRot(ai3, ai3Start);
        trafficCars.Remove(ai3);

        Transform ai4Start = levelSpecificHolder.transform.GetChild(5);
        GameObject ai4 = GameObject.Find("RedAudi");
        aiCarMovement1 = ai4.GetComponent<CarMovement>();

        if (aiCarMovement1 != null)
        {
            aiCarMovement1.enabled = false;
        }

        ai4.GetComponent<WaypointProgressTracker>().enabled = false;

        StaticClasses.setPosAndRot(ai4, ai4Start);
        trafficCars.Remove(ai4);

        /////////////Setting parking mark position////////////////////

        Transform target = levelSpecificHolder.transform.GetChild(6);
        GameObject parkingMark = GameObject.Find("ParkingMark");
        StaticClasses.setPosAndRot(parkingMark, target);
        parkingMark.transform.localScale = target.localScale;

        //////////Clearing the extra traffic cars////////////////////
        foreach (GameObject car in trafficCars)
        {
            // Every car still in the list is switched off, leaving the three parked AI cars as the
            // only tagged traffic in play.
            car.SetActive(false);
        }
    }
}
