/*
 * Sets up another perpendicular-parking level and grades the final pose with the same tiers as
 * Level19. Start reads slots by child index from the holder named after the current level: child 3
 * takes the scene's OldAudi and child 4 a new yellow sedan, both held still. Child 5 repositions
 * the scene manager's car start point, and children 6 to 9 are traffic slots. The traffic list is
 * shuffled, its first car deactivated and dropped, and each remaining car is put on a waypoint
 * circuit and placed in its slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level20 : LevelParent
{
    GameObject levelSpecificHolder;
    public GameObject perpendicularParkingLines;
    public GameObject miniCooper;
    public GameObject yellowSedan;

    // Start is called before the first frame update
    void Start()
    {
        int level = StaticClasses.LevelScene;
        levelSpecificHolder = GameObject.Find("Level" + level);

        Transform[] carPositions1 = new Transform[2];
        carPositions1[0] = levelSpecificHolder.transform.GetChild(3);
        carPositions1[1] = levelSpecificHolder.transform.GetChild(4);

        List<GameObject> trafficCarsList = new List<GameObject>();
        GameObject[] goAray = GameObject.FindGameObjectsWithTag("TrafficCar");
        foreach (GameObject trafficCar in goAray)
        {
            CarMovement carMovementScript = trafficCar.GetComponent<CarMovement>();
            // Tagged objects without a CarMovement component are skipped; the yellow sedan
            // instance is created later, so it never enters this list.
            if (carMovementScript != null) { trafficCarsList.Add(trafficCar); }
        }

        int index = 0;
        GameObject car0 = GameObject.Find("OldAudi");
        car0.GetComponent<CarMovement>().enabled = false;
        car0.GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>().enabled = false;
        StaticClasses.setPosAndRot(car0, carPositions1[0]);
        // OldAudi stays parked, so it is taken out of traffic before it can be shuffled, hidden or
        // given a traffic slot.
        trafficCarsList.Remove(car0);

        GameObject yellowSedanInstance = GameObject.Instantiate(yellowSedan, carPositions1[1].position, carPositions1[1].rotation);
        yellowSedanInstance.GetComponent<CarMovement>().enabled = false;
        yellowSedanInstance.GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>().enabled = false;

        Transform carStartPosition = levelSpecificHolder.transform.GetChild(5);
        // Moves the object behind the scene manager's carStartPosition onto child 5.
        StaticClasses.setPosAndRot(StaticClasses.theSceneManagerScript.carStartPosition.gameObject, carStartPosition);


        //Deactivate the parking mark
        GameObject parkingMark = GameObject.Find("ParkingMark");
        // GameObject.Find returns only active objects, so ParkingMark must be active when Start
        // runs.
        parkingMark.SetActive(false);
        
        //activate the parking marks
        GameObject anglePLines = GameObject.Find("AngleParkingLines");
        if (anglePLines != null) { anglePLines.SetActive(false); }
        perpendicularParkingLines.SetActive(true);


        //Randomize order of objects in trafficCarsList to make the positions of cars on the roadways random
        int len = trafficCarsList.Count;
        // Walks backward, swapping each position with a random one at or before it. With two cars,
        // index 1 swaps with 0 or 1, then index 0 swaps with itself.
        while (len > 0)
        {
            len--;
            // The int overload of Random.Range excludes its maximum, so the pick lies in 0 to len.
            int random = Random.Range(0, len + 1);
            GameObject oldValue = trafficCarsList[random];
            trafficCarsList[random] = trafficCarsList[len];
            trafficCarsList[len] = oldValue;
        }

        // Exactly four slots, children 6 to 9, are read whatever the traffic count.
        Transform[] carPositions = new Transform[4];
        for (index = 0; index < 4; index++)
        {
            carPositions[index] = levelSpecificHolder.transform.GetChild(index + 6);
        }
            
        UnityStandardAssets.Utility.WaypointCircuit[] waypointCircuits = new UnityStandardAssets.Utility.WaypointCircuit[2];
        waypointCircuits[0] = GameObject.Find("Waypoints7").GetComponent<UnityStandardAssets.Utility.WaypointCircuit>();
        waypointCircuits[1] = GameObject.Find("Waypoints6").GetComponent<UnityStandardAssets.Utility.WaypointCircuit>();

        // The list was just shuffled, so a random traffic car is hidden; this needs at least one
        // traffic car besides OldAudi.
        trafficCarsList[0].SetActive(false);
        trafficCarsList.Remove(trafficCarsList[0]);

        // Each car takes the slot with its own index, so this loop expects at most four cars after
        // the removal.
        for (index = 0; index < trafficCarsList.Count; index++)
        {
            UnityStandardAssets.Utility.WaypointProgressTracker wpts = trafficCarsList[index].GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>();
            // The first three cars after the shuffle follow Waypoints7; any later car follows
            // Waypoints6.
            if (index < 3) { wpts.circuit = waypointCircuits[0]; }
            else { wpts.circuit = waypointCircuits[1]; }
            wpts.enabled = true;
            wpts.sceneStartWaypointIndex = 0;
            wpts.carRespawnWaypointIndex = 0;
            CarMovement cm = trafficCarsList[index].GetComponent<CarMovement>();
            cm.enabled = true;
            cm.isThisFirstAttempt = true;            
            StaticClasses.setPosAndRot(trafficCarsList[index], carPositions[index]);
        }

    }
    

    /// <summary>
    /// All three errors must fit a tier, tried from 10 down, or the result is 0. Example: angle
    /// 0.5, z 0.05, x 0.3 misses tier 10 because z is not below 0.04, then fits tier 9 and returns
    /// 9.
    /// </summary>
    public override int CalculateGrade(Transform actual, Transform ideal)
    {
        float diffX = actual.position.x - ideal.position.x;
        float diffZ = actual.position.z - ideal.position.z;
        float diffAngle = Mathf.DeltaAngle(actual.rotation.eulerAngles.y, ideal.rotation.eulerAngles.y);

        float zPosDiff = Mathf.Abs(diffZ);
        float diffAngleAbs = Mathf.Abs(diffAngle);
        float xPosDiff = Mathf.Abs(diffX);

        if (diffAngleAbs < 1f && zPosDiff < 0.04f && xPosDiff < 0.5f) //All close together
        {
            return 10;
        }
        else if (diffAngleAbs < 2f && zPosDiff < 0.08f && xPosDiff < 0.6f)
        {
            return 9;
        }
        else if (diffAngleAbs < 3f && zPosDiff < 0.12f && xPosDiff < 0.67f)
        {
            return 8;
        }
        else if (diffAngleAbs < 4f && zPosDiff < 0.16f && xPosDiff < 0.7f)
        {
            return 7;
        }
        else if (diffAngleAbs < 5f && zPosDiff < 0.2f && xPosDiff < 0.8f)
        {
            return 6;
        }
        else if (diffAngleAbs < 6f && zPosDiff < 0.24f && xPosDiff < 0.9f)
        {
            return 5;
        }
        else if (diffAngleAbs < 7f && zPosDiff < 0.28f && xPosDiff < 0.9f)
        {
            return 4;
        }
        else if (diffAngleAbs < 8f && zPosDiff < 0.32f && xPosDiff < 1f)
        {
            return 3;
        }
        else if (diffAngleAbs < 9f && zPosDiff < 0.36f && xPosDiff < 1.1f)
        {
            return 2;
        }
        else if (diffAngleAbs < 10f && zPosDiff < 0.4f && xPosDiff < 1.2f)
        {
            return 1;
        }

        return 0;
    }
}
