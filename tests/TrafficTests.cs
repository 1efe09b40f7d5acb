using System.Linq;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

public class TrafficTests : SceneTest
{
    [Fact]
    public void FirstMapTrafficIsReleasedEveryFourSecondsAndSlowsInTheBrakeZone()
    {
        TheSceneManagerScript level = Level(1, 1);
        RCC_AICarControllerEdited[] cars = level.trafficManager.trafficCars.Select(c => c.GetComponent<RCC_AICarControllerEdited>()).ToArray();
        Assert.DoesNotContain(cars, c => c.enabled);
        level.sceneStart();
        Play.Seconds(3.5f);
        // A restart releases them again from the first, one every 4 s.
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

        // Put away early, the cars are not released while they wait for the next start.
        level.sceneStart();
        Play.Frames();
        level.Submit("OnTime");
        Play.Seconds(8.1f);
        Assert.DoesNotContain(cars, c => c.enabled || c.controlWithAI);
    }

    [Fact]
    public void RoutedTrafficHeadsForItsStartWaypointAndEachStartPutsItBackOnItsSpot()
    {
        // Level 17 puts each car on its own spot, starts two at waypoint 2 and two at 45, and
        // clears their flags.
        TheSceneManagerScript level = Level(17, 3);
        WaypointProgressTracker[] trackers = Moving();
        Assert.Equal(new[] { 2, 2, 45, 45 }, trackers.Select(t => t.sceneStartWaypointIndex).OrderBy(i => i));
        Assert.All(trackers, t => Assert.Same(t.circuit.GetWaypoint(t.sceneStartWaypointIndex), t.target));
        Play.Seconds(1f);
        level.sceneStart();
        Assert.Equal(Spots(6, 4), trackers.Select(t => t.transform.position).OrderBy(p => p.x));
        Assert.All(trackers, t => Assert.Equal(t.sceneStartWaypointIndex, t.progressNum));

        // Level 20 keeps its flags: its cars go on at the first start and go back at the next.
        level = Level(20, 5);
        trackers = Moving();
        Vector3[] going = trackers.Select(t => t.transform.position).ToArray();
        level.sceneStart();
        Assert.Equal(going, trackers.Select(t => t.transform.position));

        // A car on Waypoints7 heads for each waypoint in turn and starts over at the end.
        WaypointProgressTracker tracker = trackers.First(t => t.circuit.name == "Waypoints7");
        Until(() => tracker.progressNum == 2);
        Assert.True(Vector3.Distance(tracker.transform.position, tracker.circuit.GetWaypoint(1).position) < 1f);
        Until(() => tracker.progressNum != 2);
        Assert.Equal(1, tracker.progressNum);
        Assert.True(Vector3.Distance(tracker.transform.position, tracker.circuit.GetWaypoint(0).position) < 0.5f);
        level.sceneStart();
        Assert.Equal(Spots(6, 4), trackers.Select(t => t.transform.position).OrderBy(p => p.x));

        // Levels 21-30 route no traffic: it stands where it is, attempt after attempt.
        level = Level(22, 5);
        going = Object.FindObjectsOfType<CarMovement>().Select(c => c.transform.position).ToArray();
        level.sceneStart();
        level.Submit("OnTime");
        level.sceneStart();
        Play.Frames();
        Assert.Equal(going, Object.FindObjectsOfType<CarMovement>().Select(c => c.transform.position));
        Assert.Equal(level.carStartPosition.position, level.playerCar.transform.position);
    }

    static WaypointProgressTracker[] Moving() =>
        Object.FindObjectsOfType<CarMovement>().Where(c => c.enabled).Select(c => c.GetComponent<WaypointProgressTracker>()).ToArray();

    static Vector3[] Spots(int first, int count) =>
        Enumerable.Range(first, count).Select(i => GameObject.Find("Level" + StaticClasses.LevelScene).transform.GetChild(i).position).ToArray();
}
