/*
 * Sets up the angle-parking level when the scene starts and grades the result. Two named AI cars
 * are frozen at children 3 and 4 of the "Level<n>" holder. The parking mark and the angle line set
 * are hidden, and the perpendicular line set assigned in the Inspector is shown. The remaining
 * tagged cars with a CarMovement are shuffled and driven on Waypoints4 from children 6 onward, and
 * CalculateGrade scores position and heading from 0 to 10.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class Level17 : LevelParent //Angle Parking
{
    GameObject levelSpecificHolder;
    /// <summary>
    /// This must be assigned in the Inspector, because Start activates it without a null check.
    /// </summary>
    public GameObject perpendicularParkingLines;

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
        // Every tagged car with a CarMovement is gathered, enabled or not. The two named cars are
        // taken out below so they stay parked.
        foreach (GameObject car in trafficCarsInScene)
        {
            CarMovement carMovement = car.GetComponent<CarMovement>();
            if (carMovement != null)
            {
                trafficCars.Add(car);
            }
        }

        GameObject ai1 = GameObject.Find("RedAudi");
        GameObject ai2 = GameObject.Find("Toyota");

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

        ////////////Rearrange parking lines/////////////
        parkingMark.SetActive(false);
        // GameObject.Find returns null when no active object has the name, hence the check. An
        // object hidden here is also missed by any later Find call using its name.
        GameObject angleLines = GameObject.Find("AngleParkingLines");
        if (angleLines != null)
        {
            angleLines.SetActive(false);
        }
        perpendicularParkingLines.SetActive(true);

        //////////Randomizing positions of traffic cars////////////////////

        int n = trafficCars.Count;
        // The list is shuffled in place by swapping each position, counting down, with a random
        // earlier or equal index. The spawn order therefore differs on every run.
        while (n > 0)
        {
            n -= 1;
            int rand = Random.Range(0, n + 1);
            GameObject value = trafficCars[rand];
            trafficCars[rand] = trafficCars[n];
            trafficCars[n] = value;
        }

        // Each remaining car takes its own spawn child from index 6 onward.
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

            // Cars 0 and 1 in shuffled order start and respawn at waypoint 2, and every later car
            // at waypoint 45. Both groups are given explicit indices.
            if (j > 1)
            {
                wpt.sceneStartWaypointIndex = 45;
                wpt.carRespawnWaypointIndex = 45;
            }

            else
            {
                wpt.sceneStartWaypointIndex = 2;
                wpt.carRespawnWaypointIndex = 2;
            }

            CarMovement cm = trafficCars[j].GetComponent<CarMovement>();
            cm.enabled = true;
            // This is cleared on every moving car before it is placed at its spawn child.
            cm.isThisFirstAttempt = false;

            StaticClasses.setPosAndRot(trafficCars[j], trafficCons[j]);
        }
    }

    /// <summary>
    /// X and Z offsets are compared separately. Mathf.DeltaAngle gives the shortest signed heading
    /// gap, so 359 and 1 degrees differ by 2.
    /// </summary>
    public override int CalculateGrade(Transform actual, Transform ideal)
    {
        float distX = actual.position.x - ideal.position.x;
        float distZ = actual.position.z - ideal.position.z;

        float rot = Mathf.DeltaAngle(actual.rotation.eulerAngles.y, ideal.rotation.eulerAngles.y);

        float zmag = Mathf.Abs(distZ);
        float xmag = Mathf.Abs(distX);
        float rotmag = Mathf.Abs(rot);

        // Tiers go from 10 down, and each needs all three limits met. Z is held tight and X loose.
        // Example: rotmag 2.5, zmag 0.1 and xmag 0.65 miss tier 9 on angle, meet tier 8 (under 3,
        // 0.12 and 0.67) and return 8.
        if ((rotmag < 1f) && (zmag < 0.04f) && (xmag < 0.5f))
        { return 10; } //Amazing parking
        else if ((rotmag < 2f) && (zmag < 0.08f) && (xmag < 0.6f))
        { return 9; }
        else if ((rotmag < 3f) && (zmag < 0.12f) && (xmag < 0.67f))
        { return 8; }
        else if ((rotmag < 4f) && (zmag < 0.16f) && (xmag < 0.7f))
        { return 7; }
        else if ((rotmag < 5f) && (zmag < 0.2f) && (xmag < 0.8f))
        { return 6; }
        else if ((rotmag < 6f) && (zmag < 0.24f) && (xmag < 0.9f))
        { return 5; }
        else if ((rotmag < 7f) && (zmag < 0.28f) && (xmag < 0.9f))
        { return 4; }
        else if ((rotmag < 8f) && (zmag < 0.32f) && (xmag < 1f))
        { return 3; }
        else if ((rotmag < 9f) && (zmag < 0.36f) && (xmag < 1.1f))
        { return 2; }
        else if ((rotmag < 10f) && (zmag < 0.4f) && (xmag < 1.2f))
        { return 1; } //Poor
        else
        { return 0; } // Miss
    }
}
