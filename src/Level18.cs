/*
 * Sets up the perpendicular-line parking level when the scene starts and grades the result. Two
 * named AI cars are frozen at children 3 and 4 of the "Level<n>" holder, and the parking mark is
 * moved and scaled to child 5. The remaining tagged cars with a CarMovement are shuffled and set
 * driving on Waypoints4, each from its own child starting at index 6. CalculateGrade scores the
 * final transform from 0 to 10.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class Level18 : LevelParent //Parking with Perpendicular lines
{
    GameObject levelSpecificHolder;

    // Use this for initialization
    void Start()
    {
        int level = StaticClasses.LevelScene;
        levelSpecificHolder = GameObject.Find("Level" + level);

        /////////////Setting AI car positions////////////////////
        Transform[] ai = new Transform[3];
        ai[0] = levelSpecificHolder.transform.GetChild(3); //position and orientation of ai1
        ai[1] = levelSpecificHolder.transform.GetChild(4);

        List<GameObject> trafficCars = new List<GameObject>();
        GameObject[] trafficCarsInScene = GameObject.FindGameObjectsWithTag("TrafficCar");
        // Every tagged car with a CarMovement is gathered, enabled or not. The named AI cars are
        // removed below so only the others drive.
        foreach (GameObject car in trafficCarsInScene)
        {
            CarMovement carMovement = car.GetComponent<CarMovement>();
            if (carMovement != null)
            {
                trafficCars.Add(car);
            }
        }

        // Both named cars must be active in the scene, since GameObject.Find returns null
        // otherwise and the calls below would throw.
        GameObject ai1 = GameObject.Find("Toyota");
        GameObject ai2 = GameObject.Find("OldAudi");

        StaticClasses.setPosAndRot(ai1, ai[0]);
        StaticClasses.setPosAndRot(ai2, ai[1]);

        ai1.GetComponent<CarMovement>().enabled = false;
        ai2.GetComponent<CarMovement>().enabled = false;

        ai1.GetComponent<WaypointProgressTracker>().enabled = false;
        ai2.GetComponent<WaypointProgressTracker>().enabled = false;

        trafficCars.Remove(ai1);
        trafficCars.Remove(ai2);

        /////////////Setting parking mark position////////////////////

        Transform target = levelSpecificHolder.transform.GetChild(5);
        GameObject parkingMark = GameObject.Find("ParkingMark");
        StaticClasses.setPosAndRot(parkingMark, target);
        // Copying the scale lets the size of the child transform define the size of the mark.
        parkingMark.transform.localScale = target.localScale;

        //////////Randomizing positions of traffic cars////////////////////

        int n = trafficCars.Count;
        // The list is shuffled in place, so each run pairs cars with spawn children differently.
        while (n > 0)
        {
            n -= 1;
            int rand = Random.Range(0, n + 1);
            GameObject value = trafficCars[rand];
            trafficCars[rand] = trafficCars[n];
            trafficCars[n] = value;
        }

        // The array is as long as the list of moving cars, each with its own spawn child from index
        // 6 onward.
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

            // Cars after the first two in shuffled order start and respawn at waypoint 44. The
            // first two keep whatever indices their tracker already holds.
            if (j > 1)
            {
                wpt.sceneStartWaypointIndex = 44;
                wpt.carRespawnWaypointIndex = 44;
            }

            CarMovement cm = trafficCars[j].GetComponent<CarMovement>();
            cm.enabled = true;
            cm.isThisFirstAttempt = false;

            StaticClasses.setPosAndRot(trafficCars[j], trafficCons[j]);
        }
    }

    /// <summary>
    /// X and Z offsets are compared separately. Mathf.DeltaAngle yields the shortest signed heading
    /// gap, so 10 and 350 degrees differ by 20.
    /// </summary>
    public override int CalculateGrade(Transform actual, Transform ideal)
    {
        float distX = actual.position.x - ideal.position.x;
        float distZ = actual.position.z - ideal.position.z;

        float rot = Mathf.DeltaAngle(actual.rotation.eulerAngles.y, ideal.rotation.eulerAngles.y);

        float zmag = Mathf.Abs(distZ);
        float xmag = Mathf.Abs(distX);
        float rotmag = Mathf.Abs(rot);

        // The first tier whose angle, Z and X limits all hold wins, with Z as the tight axis.
        // Example: rotmag 7.5, zmag 0.32 and xmag 0.85 fail tier 6 on Z (limit 0.3), meet tier 5
        // (under 8, 0.35 and 0.9) and return 5.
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
