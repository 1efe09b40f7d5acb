/*
 * Sets up a perpendicular-parking level and grades how closely a car's final pose matches a
 * target. Start reads slots by child index from the holder named after the current level number.
 * Children 3 to 5 receive two newly instantiated cars and the scene's YellowChevrolet, all held
 * still, and children from 7 onward receive the remaining traffic cars in shuffled order. It also
 * swaps angle parking lines for perpendicular ones and hides the parking mark, while
 * CalculateGrade turns position and heading error into a score from 10 to 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level19 : LevelParent
{
    /// <summary>
    /// Found by name in Start; every slot below is read from its children by position, so
    /// reordering them in the scene moves the cars.
    /// </summary>
    GameObject levelSpecificHolder;
    public GameObject perpendicularParkingLines;
    public GameObject miniCooper;
    public GameObject yellowSedan;

    // Start is called before the first frame update
    void Start()
    {
        int level = StaticClasses.LevelScene;
        levelSpecificHolder = GameObject.Find("Level" + level);

        Transform[] carPositions1 = new Transform[3];
        carPositions1[0] = levelSpecificHolder.transform.GetChild(3);
        carPositions1[1] = levelSpecificHolder.transform.GetChild(4);
        carPositions1[2] = levelSpecificHolder.transform.GetChild(5);

        List<GameObject> trafficCarsList = new List<GameObject>();
        // Only tagged objects with a CarMovement component are collected, and the two instances
        // made below are not among them because this search runs first.
        GameObject[] goAray = GameObject.FindGameObjectsWithTag("TrafficCar");
        foreach (GameObject trafficCar in goAray)
        {
            CarMovement carMovementScript = trafficCar.GetComponent<CarMovement>();
            if (carMovementScript != null) { trafficCarsList.Add(trafficCar); }            
        }
                
        GameObject miniCooperInstance = GameObject.Instantiate(miniCooper, carPositions1[0].position, carPositions1[0].rotation);
        GameObject yellowSedanInstance = GameObject.Instantiate(yellowSedan, carPositions1[1].position, carPositions1[1].rotation);

        miniCooperInstance.GetComponent<CarMovement>().enabled = false;
        miniCooperInstance.GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>().enabled = false;

        yellowSedanInstance.GetComponent<CarMovement>().enabled = false;
        yellowSedanInstance.GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>().enabled = false;

        GameObject car0 = GameObject.Find("YellowChevrolet");
        StaticClasses.setPosAndRot(car0, carPositions1[2]);
        car0.GetComponent<CarMovement>().enabled = false;
        car0.GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>().enabled = false;
        // YellowChevrolet is parked, so it leaves the traffic list before the shuffle and slot
        // assignment.
        trafficCarsList.Remove(car0);

        Transform parkingMarkPos = levelSpecificHolder.transform.GetChild(6);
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
        // Walks backward, swapping each position with a random one at or before it. With three
        // cars, index 2 swaps with a pick from 0 to 2, then index 1 swaps with 0 or 1, then index
        // 0 swaps with itself.
        while (len > 0)
        {
            len--;
            // The int overload of Random.Range excludes its maximum, so the pick lies in 0 to len.
            int random = Random.Range(0, len + 1);
            GameObject oldValue = trafficCarsList[random];
            trafficCarsList[random] = trafficCarsList[len];
            trafficCarsList[len] = oldValue;
        }

        print("Traffic Cars count: " + trafficCarsList.Count);
        // One slot is filled for each traffic car, from child 7 onward.
        Transform[] carPositions = new Transform[trafficCarsList.Count];
        for (int k = 0; k < carPositions.Length; ++k)
        {
            // With four traffic cars this reads children 7 to 10, so the holder needs at least
            // seven children plus one per car.
            carPositions[k] = levelSpecificHolder.transform.GetChild(7 + k);
        }
        UnityStandardAssets.Utility.WaypointCircuit[] waypointCircuits = new UnityStandardAssets.Utility.WaypointCircuit[2];
        waypointCircuits[0] = GameObject.Find("Waypoints5").GetComponent<UnityStandardAssets.Utility.WaypointCircuit>();
        waypointCircuits[1] = GameObject.Find("Waypoints6").GetComponent<UnityStandardAssets.Utility.WaypointCircuit>();

        for (int i = 0; i < trafficCarsList.Count; i++)
        {
            UnityStandardAssets.Utility.WaypointProgressTracker wpts = trafficCarsList[i].GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>();
            // Whichever car the shuffle puts first follows Waypoints6; every other car follows
            // Waypoints5.
            if (i == 0) { wpts.circuit = waypointCircuits[1]; } 
            else { wpts.circuit = waypointCircuits[0]; }
            wpts.enabled = true;
            wpts.sceneStartWaypointIndex = 0;
            wpts.carRespawnWaypointIndex = 0;
            CarMovement cm = trafficCarsList[i].GetComponent<CarMovement>();
            cm.enabled = true;
            cm.isThisFirstAttempt = false;            
            StaticClasses.setPosAndRot(trafficCarsList[i], carPositions[i]);            
        }        
    }

    /// <summary>
    /// Uses only the x and z positions and the y-axis heading; Mathf.DeltaAngle takes the shortest
    /// turn, so 359 and 1 degrees differ by 2, not 358. Tiers are tried from strictest down and all
    /// three errors must fit one, so the worst error sets the grade. Example: angle 2.5, z 0.1, x
    /// 0.65 fails tiers 10 and 9 on angle and returns 8; an error of 10 degrees, 0.4 in z or 1.2 in
    /// x or more returns 0.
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
