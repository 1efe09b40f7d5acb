using System.Linq;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

public class TrafficTests : SceneTest
{
    [Fact] // J13
    public void FirstMapTrafficIsReleasedEveryFourSecondsAndSlowsInTheBrakeZone()
    {
        TheSceneManagerScript level = Level(1, 1);
        RCC_AICarControllerEdited[] cars = level.trafficManager.trafficCars.Select(c => c.GetComponent<RCC_AICarControllerEdited>()).ToArray();
        Assert.DoesNotContain(cars, c => c.enabled);
        level.sceneStart();
        Play.Frames();
        Assert.Equal(new[] { true, false, false }, cars.Select(c => c.enabled && c.controlWithAI));
        Assert.Equal((0, 60f), (cars[0].currentWaypoint, cars[0].speed));
        Play.Seconds(3.9f);
        Assert.False(cars[1].enabled);
        Play.Seconds(0.12f);
        Assert.Equal(new[] { true, true, false }, cars.Select(c => c.enabled));

        // By then the first car has turned up the road and slowed in the brake zone.
        Assert.Equal((1, 20f), (cars[0].currentWaypoint, cars[0].speed));
        Until(() => cars[0].transform.position.z >= 40);
        Assert.Equal(60f, cars[0].speed);
        Assert.Equal(0f, cars[0].transform.rotation.eulerAngles.y, 1);

        // At the end of the road it is sent back to the start.
        Play.Touch(Scenes.Get("TrafficEnd"), cars[0].transform.GetChild(0).gameObject);
        Assert.Equal((0, Scenes.Get("TrafficSpawn").transform.position), (cars[0].currentWaypoint, cars[0].transform.position));

        level.Submit("OnTime");
        Assert.DoesNotContain(cars, c => c.gameObject.activeSelf);
    }

    [Fact] // J13
    public void RoutedTrafficFollowsItsRouteAndRestartsByItsLevelsRule()
    {
        TheSceneManagerScript level = Level(20, 5);
        CarMovement[] moving = Object.FindObjectsOfType<CarMovement>().Where(c => c.enabled).ToArray();
        Assert.Equal(4, moving.Length);
        Vector3[] poses = moving.Select(c => c.transform.position).ToArray();
        level.sceneStart();
        Assert.Equal(poses, moving.Select(c => c.transform.position));
        Assert.DoesNotContain(moving, c => c.isThisFirstAttempt);

        // A car on Waypoints7 heads for each waypoint in turn and starts over at the end.
        WaypointProgressTracker tracker = moving.Select(c => c.GetComponent<WaypointProgressTracker>()).First(t => t.circuit.name == "Waypoints7");
        Until(() => tracker.progressNum == 2);
        Assert.True(Vector3.Distance(tracker.transform.position, tracker.circuit.GetWaypoint(1).position) < 1f);
        Until(() => tracker.progressNum != 2);
        Assert.Equal(1, tracker.progressNum);
        Assert.True(Vector3.Distance(tracker.transform.position, tracker.circuit.GetWaypoint(0).position) < 0.5f);

        // The second attempt restarts each car on its route's first waypoint.
        level.sceneStart();
        Assert.All(moving, c => Assert.Equal(c.GetComponent<WaypointProgressTracker>().circuit.GetWaypoint(0).position, c.transform.position));

        // Level 19 clears the flag itself: its cars restart from the first attempt on.
        level = Level(19, 5);
        level.sceneStart();
        Assert.All(Object.FindObjectsOfType<CarMovement>().Where(c => c.enabled), c => Assert.Equal(c.GetComponent<WaypointProgressTracker>().circuit.GetWaypoint(0).position, c.transform.position));
    }
}
