/*
 * Sets up the overtaking level when the scene starts and grades the result. Two named AI cars are
 * frozen at children 3 and 4 of the "Level<n>" holder, and the parking mark goes to child 5. All
 * other tagged cars with a CarMovement are shuffled and set driving on the Waypoints4 circuit,
 * each from its own child starting at index 6. CalculateGrade scores the final transform against
 * the ideal one from 0 to 10.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class Level16 : LevelParent //Overtaking
{
    GameObject levelSpecificHolder;

    // Use this for initialization
    void Start()
    {
        int level = StaticClasses.LevelScene;
        levelSpecificHolder = GameObject.Find("Level" + level);

        /////////////Setting AI car positions////////////////////
        Transform[] aiLocs = new Transform[3];
        aiLocs[0] = levelSpecificHolder.transform.GetChild(3); //position and orientation of ai1
        aiLocs[1] = levelSpecificHolder.transform.GetChild(4);

        List<GameObject> trafficCars = new List<GameObject>();
        GameObject[] trafficCarsInScene = GameObject.FindGameObjectsWithTag("TrafficCar");
        foreach (GameObject car in trafficCarsInScene)
        {
            CarMovement carMovement = car.GetComponent<CarMovement>();
            if (carMovement != null)
            {
                trafficCars.Add(car);
            }
        }

        // GameObject.Find only returns active objects, so both named cars must be active, or the
        // calls below throw.
        GameObject ai1 = GameObject.Find("BlueAudi");
        GameObject ai2 = GameObject.Find("YellowChevrolet");

        StaticClasses.setPosAndRot(ai1, aiLocs[0]);
        StaticClasses.setPosAndRot(ai2, aiLocs[1]);

        ai1.GetComponent<CarMovement>().enabled = false;
        ai2.GetComponent<CarMovement>().enabled = false;

        ai1.GetComponent<WaypointProgressTracker>().enabled = false;
        ai2.GetComponent<WaypointProgressTracker>().enabled = false;

        // Removing the parked cars keeps them out of the moving traffic set up below.
        trafficCars.Remove(ai1);
        trafficCars.Remove(ai2);

        /////////////Setting parking mark position////////////////////

        Transform target = levelSpecificHolder.transform.GetChild(5);
        GameObject parkingMark = GameObject.Find("ParkingMark");
        StaticClasses.setPosAndRot(parkingMark, target);
        parkingMark.transform.localScale = target.localScale;

        //////////Randomizing positions of traffic cars////////////////////

        int n = trafficCars.Count;
        // The list is shuffled in place: position n, counting down, swaps with a random index from
        // 0 to n. Which car starts at which spawn child therefore changes on every run.
        while (n > 0)
        {
            n -= 1;
            int rand = Random.Range(0, n + 1);
            GameObject value = trafficCars[rand];
            trafficCars[rand] = trafficCars[n];
            trafficCars[n] = value;
        }

        // Logged because each moving car below takes its own spawn child from index 6 onward.
        print("Traffic Cars count: " + trafficCars.Count);

        Transform[] trafficCons = new Transform[trafficCars.Count];
        for (int k = 0; k < trafficCons.Length; ++k)
        {
            trafficCons[k] = levelSpecificHolder.transform.GetChild(6 + k);
        }

        WaypointCircuit waypoints = GameObject.Find("Waypoints4").GetComponent<WaypointCircuit>();

        for (int j = 0; j < trafficCars.Count; ++j)
        {
            WaypointProgressTracker wpt = trafficCars[j].GetComponent<WaypointProgressTracker>();
            wpt.circuit = waypoints;
            wpt.enabled = true;

            // The first two cars in shuffled order keep their tracker's existing waypoint indices.
            // Every later car starts and respawns from waypoint 44 of the circuit.
            if (j > 1)
            {
                wpt.carRespawnWaypointIndex = 44;
                wpt.sceneStartWaypointIndex = 44;
            }

            CarMovement cm = trafficCars[j].GetComponent<CarMovement>();
            cm.enabled = true;
            // This is set to false on every moving car, the first two included.
            cm.isThisFirstAttempt = false;

            StaticClasses.setPosAndRot(trafficCars[j], trafficCons[j]);
        }
    }

    /// <summary>
    /// X and Z offsets are compared separately. The heading gap comes from Mathf.DeltaAngle, the
    /// shortest signed angle, so 350 and 10 degrees differ by 20.
    /// </summary>
    public override int CalculateGrade(Transform actual, Transform ideal)
    {
        float distX = actual.position.x - ideal.position.x;
        float distZ = actual.position.z - ideal.position.z;

        float rot = Mathf.DeltaAngle(actual.rotation.eulerAngles.y, ideal.rotation.eulerAngles.y);

        float zmag = Mathf.Abs(distZ);
        float xmag = Mathf.Abs(distX);
        float rotmag = Mathf.Abs(rot);

        // The first tier whose angle, Z and X limits all hold wins. Z is the tight axis here and
        // the angle limit goes up to 15 degrees. Example: rotmag 3, zmag 0.1 and xmag 0.55 fail
        // tier 10 on angle and Z, then meet tier 9 (under 4, 0.15 and 0.6) and return 9.
        if ((rotmag < 2f) && (zmag < 0.08f) && (xmag < 0.5f))
        { return 10; } //Amazing parking
        else if ((rotmag < 4f) && (zmag < 0.15f) && (xmag < 0.6f))
        { return 9; }
        else if ((rotmag < 5f) && (zmag < 0.2f) && (xmag < 0.67f))
        { return 8; }
        else if ((rotmag < 7f) && (zmag < 0.25f) && (xmag < 0.7f))
        { return 7; }
        else if ((rotmag < 8f) && (zmag < 0.3f) && (xmag < 0.8f))
        { return 6; }
        else if ((rotmag < 8f) && (zmag < 0.35f) && (xmag < 0.9f))
        { return 5; }
        else if ((rotmag < 9f) && (zmag < 0.4f) && (xmag < 0.9f))
        { return 4; }
        else if ((rotmag < 10f) && (zmag < 0.45f) && (xmag < 1f))
        { return 3; }
        else if ((rotmag < 12f) && (zmag < 0.5f) && (xmag < 1.1f))
        { return 2; }
        else if ((rotmag < 15f) && (zmag < 0.5f) && (xmag < 1.2f))
        { return 1; } //Poor
        else
        { return 0; } // Miss
    }
}
