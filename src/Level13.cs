/*
 * Sets up the parallel-parking level when the scene starts and grades where the player stops.
 * Start looks up the "Level<n>" holder for the current level, whose children give the spots for
 * three named AI cars (children 3 to 5), the parking mark (child 6) and three parked slots
 * (children 7 to 9). The AI cars are frozen in place, then three enabled traffic cars are spread
 * randomly over the parked slots. CalculateGrade scores the distance and heading gap between two
 * transforms from 0 to 10.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class Level13 : LevelParent //Parallel Parking
{
    /// <summary>
    /// Every GetChild index below assumes this holder's children are in a fixed order.
    /// </summary>
    GameObject levelSpecificHolder;

    // Use this for initialization
    void Start()
    {
        int level = StaticClasses.LevelScene;
        levelSpecificHolder = GameObject.Find("Level" + level);

        /////////////Setting AI car positions////////////////////
        Transform ai1Start = levelSpecificHolder.transform.GetChild(3);
        GameObject ai1 = GameObject.Find("BlueAudi");
        CarMovement aiCarMovement1 = ai1.GetComponent<CarMovement>();

        // The tracker is only disabled when a CarMovement exists. Once movement is off, the
        // enabled check further down keeps this car out of the traffic list.
        if (aiCarMovement1 != null)
        {
            aiCarMovement1.enabled = false;
            ai1.GetComponent<WaypointProgressTracker>().enabled = false;
        }

        StaticClasses.setPosAndRot(ai1, ai1Start);

        Transform ai2Start = levelSpecificHolder.transform.GetChild(4);
        GameObject ai2 = GameObject.Find("YellowChevrolet");
        aiCarMovement1 = ai2.GetComponent<CarMovement>();

        if (aiCarMovement1 != null)
        {
            aiCarMovement1.enabled = false;
            ai2.GetComponent<WaypointProgressTracker>().enabled = false;
        }

        StaticClasses.setPosAndRot(ai2, ai2Start);

        Transform ai3Start = levelSpecificHolder.transform.GetChild(5);
        GameObject ai3 = GameObject.Find("RedAudi");
        aiCarMovement1 = ai3.GetComponent<CarMovement>();

        if (aiCarMovement1 != null)
        {
            aiCarMovement1.enabled = false;
            ai3.GetComponent<WaypointProgressTracker>().enabled = false;
        }

        StaticClasses.setPosAndRot(ai3, ai3Start);

        /////////////Setting parking mark position////////////////////

        Transform target = levelSpecificHolder.transform.GetChild(6);
        GameObject parkingMark = GameObject.Find("ParkingMark");
        StaticClasses.setPosAndRot(parkingMark, target);
        // The scale is copied as well, so the size of the child transform sets the size of the
        // mark.
        parkingMark.transform.localScale = target.localScale;

        //////////Randomizing positions of traffic cars////////////////////

        List<GameObject> trafficCars = new List<GameObject>();
        GameObject[] trafficCarsInScene = GameObject.FindGameObjectsWithTag("TrafficCar");
        // Only cars whose CarMovement is enabled are kept, so cars switched off earlier are
        // skipped. Indexes 0 to 2 are used later, so at least three cars must pass this check.
        foreach (GameObject car in trafficCarsInScene)
        {
            if (car.GetComponent<CarMovement>() != null)
            {
                if (car.GetComponent<CarMovement>().enabled)
                {
                    trafficCars.Add(car);
                }
            }
        }

        WaypointCircuit waypoints = GameObject.Find("Waypoints2").GetComponent<WaypointCircuit>();
        foreach (GameObject car in trafficCars)
        {
            car.GetComponent<WaypointProgressTracker>().circuit = waypoints;
        }

        Transform[] parkedCarsLoc = new Transform[3];
        parkedCarsLoc[0] = levelSpecificHolder.transform.GetChild(7);
        parkedCarsLoc[1] = levelSpecificHolder.transform.GetChild(8);
        parkedCarsLoc[2] = levelSpecificHolder.transform.GetChild(9);

        // The int overload excludes its upper bound. randNum (0, 1 or 2) picks the slot for car 0,
        // and newRand (1 or 2) picks which of the other two cars takes the lower free slot.
        int randNum = Random.Range(0, 3);
        StaticClasses.setPosAndRot(trafficCars[0], parkedCarsLoc[randNum]);
        int newRand = Random.Range(1, 3);

        // Each branch fills the two slots that randNum left free. Example: randNum 0 and newRand 2
        // put car 0 in slot 0, car 2 in slot 1 and car 1 in slot 2.
        if (randNum == 0)
        {
            StaticClasses.setPosAndRot(trafficCars[newRand], parkedCarsLoc[1]);

            if (newRand == 1)
            {
                StaticClasses.setPosAndRot(trafficCars[2], parkedCarsLoc[2]);
            }

            else
            {
                StaticClasses.setPosAndRot(trafficCars[1], parkedCarsLoc[2]);
            }
        }

        else if (randNum == 1)
        {
            StaticClasses.setPosAndRot(trafficCars[newRand], parkedCarsLoc[0]);

            if (newRand == 1)
            {
                StaticClasses.setPosAndRot(trafficCars[2], parkedCarsLoc[2]);
            }

            else
            {
                StaticClasses.setPosAndRot(trafficCars[1], parkedCarsLoc[2]);
            }
        }

        else
        {
            StaticClasses.setPosAndRot(trafficCars[newRand], parkedCarsLoc[0]);

            if (newRand == 1)
            {
                StaticClasses.setPosAndRot(trafficCars[2], parkedCarsLoc[1]);
            }

            else
            {
                StaticClasses.setPosAndRot(trafficCars[1], parkedCarsLoc[1]);
            }
        }
    }

    /// <summary>
    /// Mathf.DeltaAngle returns the shortest signed angle, so headings of 359 and 1 degrees differ
    /// by 2, not 358.
    /// </summary>
    public override int CalculateGrade(Transform actual, Transform ideal)
    {
        float distX = actual.position.x - ideal.position.x;
        float distZ = actual.position.z - ideal.position.z;

        float rot = Mathf.DeltaAngle(actual.rotation.eulerAngles.y, ideal.rotation.eulerAngles.y);

        float xmag = Mathf.Abs(distX);
        float zmag = Mathf.Abs(distZ);
        float rotmag = Mathf.Abs(rot);

        // Tiers are tried from best to worst, and a tier needs all three limits met, so the worst
        // axis decides the grade. X is held far tighter than Z here. Example: rotmag 1.5, xmag
        // 0.05 and zmag 0.3 fail tier 10 on angle and return 9.
        if ((rotmag < 1f) && (xmag < 0.04f) && (zmag < 0.5f))
        { return 10; } //Amazing parking
        else if ((rotmag < 2f) && (xmag < 0.08f) && (zmag < 0.6f))
        { return 9; }
        else if ((rotmag < 3f) && (xmag < 0.12f) && (zmag < 0.67f))
        { return 8; }
        else if ((rotmag < 4f) && (xmag < 0.16f) && (zmag < 0.7f))
        { return 7; }
        else if ((rotmag < 5f) && (xmag < 0.2f) && (zmag < 0.8f))
        { return 6; }
        else if ((rotmag < 6f) && (xmag < 0.24f) && (zmag < 0.9f))
        { return 5; }
        else if ((rotmag < 7f) && (xmag < 0.28f) && (zmag < 0.9f))
        { return 4; }
        else if ((rotmag < 8f) && (xmag < 0.32f) && (zmag < 1f))
        { return 3; }
        else if ((rotmag < 9f) && (xmag < 0.36f) && (zmag < 1.1f))
        { return 2; }
        else if ((rotmag < 10f) && (xmag < 0.4f) && (zmag < 1.2f))
        { return 1; } //Poor
        else
        { return 0; } // Miss
    }
}
