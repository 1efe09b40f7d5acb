/*
 * Exercises a parking level from loading to grading. Layouts are read from the children of each
 * LevelN holder, and builders in Engine.sceneBuilders are wrapped to change what a scene holds.
 * Attempts are started, timed, paused, crashed and submitted through TheSceneManagerScript, and
 * results are read from UI texts, animator triggers and PlayerPrefs.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public async Task LevelStartShowsTheCarInItsBayFromTheOpeningView()
    {
        TheSceneManagerScript level = Level(1, 1);
        Transform holder = Scenes.Get("Level1").transform;
        Play.Frames();

        // Child 0 is the bay, with the car set 0.3 above it. Children 1 to 4 hold the opening
        // camera, the sign and two parked cars, and the brown sedan is left inactive.
        Assert.Equal(holder.GetChild(0).position, Scenes.Get("ParkingCylinder").transform.position);
        Assert.Equal(holder.GetChild(0).position + Vector3.up * 0.3f, level.playerCar.transform.position);
        Assert.Equal(holder.GetChild(1).position, level.sceneCamera.transform.position);
        Assert.Equal(holder.GetChild(2).position, level.parkHereSign.transform.position);
        Assert.Equal(holder.GetChild(3).position, Scenes.Get("BlueAudi").transform.position);
        Assert.Equal(holder.GetChild(4).position, Scenes.Get("WhiteSedan").transform.position);
        Assert.False(Scenes.Get("BrownSedan").activeSelf);

        // Each coloured car gets another paint, and the last one comes up too within a few loads.
        Color last = StaticClasses.trafficCarMaterials.Last().GetColor("_Color");
        // Each load must give the traffic cars pairwise distinct colours. The loop reloads scene 1
        // until the last material's colour shows up and fails once 40 reloads pass without it.
        for (int load = 0; ; load++)
        {
            Color[] paints = StaticClasses.theSceneManagerScript.trafficCars.Select(c => c.GetComponent<MeshRenderer>().material.GetColor("_Color")).ToArray();
            Assert.Equal(paints.Length, paints.Distinct().Count());
            if (paints.Contains(last)) { break; }
            Assert.True(load < 40, "the last paint never came up");
            Engine.LoadScene(1);
            Play.Frames();
        }

        // With fewer paints than cars, a paint is used again once each one is taken.
        System.Action build = Engine.sceneBuilders[1];
        // The wrapped builder runs the usual build, then cuts the controller's materials to the
        // first two before any paint is chosen.
        Engine.sceneBuilders[1] = () => { build(); Scenes.Get<GameController>("GameController").trafficCarMaterials = StaticClasses.trafficCarMaterials.Take(2).ToArray(); };
        // This runs on another task with a 10 s limit, so a paint picker that keeps looking for an
        // unused colour ends the test with a timeout instead of hanging it.
        await Task.Run(() => { Engine.LoadScene(1); Play.Frames(); }).WaitAsync(System.TimeSpan.FromSeconds(10));
        // With two paints and more cars, both colours appear and no others.
        Assert.Equal(2, StaticClasses.theSceneManagerScript.trafficCars.Select(c => c.GetComponent<MeshRenderer>().material.GetColor("_Color")).Distinct().Count());
    }

    [Theory]
    [InlineData(2, 1, "BlueAudi", 3)]
    [InlineData(13, 2, "BlueAudi", 3)]
    [InlineData(14, 2, "RedAudi", 5)]
    [InlineData(15, 2, "ParkingMark", 6)]
    [InlineData(16, 3, "YellowChevrolet", 4)]
    [InlineData(17, 3, "Toyota", 4)]
    [InlineData(18, 3, "OldAudi", 4)]
    [InlineData(19, 5, "YellowChevrolet", 5)]
    [InlineData(20, 5, "OldAudi", 3)]
    public void EachLevelLaysOutItsCars(int levelNumber, int buildIndex, string name, int spot)
    {
        Level(levelNumber, buildIndex);
        // The holder name comes from StaticClasses.LevelScene rather than levelNumber, so each row
        // checks the layout its level selected.
        Transform holder = Scenes.Get("Level" + StaticClasses.LevelScene).transform;
        Assert.Equal(holder.GetChild(spot).position, Scenes.Get(name).transform.position);
    }

    [Theory] // With a traffic car less or more in the scene, each moving one still gets its own spot.
    [InlineData(15, 2, "WhiteTaxi", 7, 2)]
    [InlineData(15, 2, "WhiteTaxi", 7, 4)]
    [InlineData(16, 3, "GreenSedan", 6, 5)]
    [InlineData(17, 3, "GreenSedan", 6, 3)]
    [InlineData(18, 3, "GreenSedan", 6, 5)]
    [InlineData(19, 5, "Toyota", 7, 4)]
    public void RoutedLevelsPlaceEveryMovingCarTheSceneHolds(int levelNumber, int buildIndex, string car, int firstSpot, int movingCars)
    {
        // The usual moving car count for the scene: 3 for level 15, 5 for level 19 and 4 for the
        // others.
        int usual = levelNumber == 15 ? 3 : levelNumber == 19 ? 5 : 4;
        System.Action build = Engine.sceneBuilders[buildIndex];
        Engine.sceneBuilders[buildIndex] = () =>
        {
            build();
            // Fewer than usual disables the named car; otherwise a copy is added at the origin.
            // Row (15, 2, WhiteTaxi, 7, 2) disables the taxi and expects children 7 and 8, and row
            // (15, 2, WhiteTaxi, 7, 4) adds one and expects 7 to 10.
            if (movingCars < usual) { Scenes.Get(car).SetActive(false); }
            else { Object.Instantiate(Scenes.Get(car), Vector3.zero, Quaternion.Euler(0, 0, 0)); }
        };
        TheSceneManagerScript level = Level(levelNumber, buildIndex);
        level.sceneStart();
        // sceneStart runs twice, so the spots must still hold after a repeated start.
        level.sceneStart();
        Transform holder = Scenes.Get("Level" + StaticClasses.LevelScene).transform;
        // Only enabled CarMovement components count, sorted by x, so the check needs the holder's
        // spots to lie in increasing x.
        Vector3[] moving = Object.FindObjectsOfType<CarMovement>().Where(c => c.enabled).Select(c => c.transform.position).OrderBy(p => p.x).ToArray();
        Assert.Equal(Enumerable.Range(firstSpot, movingCars).Select(i => holder.GetChild(i).position), moving);
    }

    [Fact]
    public void EachStartPutsTheCarAtTheStartAndEveryThirdShowsAnAd()
    {
        TheSceneManagerScript level = null;
        // Analytics.CustomEvent prints "Analytics: " plus the event name, which is how the level
        // start event is seen.
        Assert.Contains("Analytics: Level8_start", Printed(() => level = Level(8, 1)));
        string[] starts = Enumerable.Range(0, 3).Select(i => Printed(() =>
        {
            level.sceneStart();
            Play.Frames();
        })).ToArray();

        // Of three starts, only the third prints an ad-show line.
        Assert.Equal(new[] { false, false, true }, starts.Select(s => s.Contains("Appodeal: show")));
        Assert.Equal(level.carStartPosition.position, level.playerCar.transform.position);
        Assert.Equal("02:00", level.timeText.text);
        Assert.True(level.interiorCarCamera.activeSelf);
        Assert.False(level.sceneCamera.activeSelf);
    }

    [Fact]
    public void TheCountdownPromptsAndSubmitsOnceTimeIsUp()
    {
        TheSceneManagerScript level = Level(1, 1);
        // 61 s shows as 01:01. Just over a second later it reads 01:00, and reaching one minute
        // fires the submit button animations on both canvases.
        level.timeToCompleteInSeconds = 61;
        level.sceneStart();
        Play.Frames();
        Assert.Equal(("01:01", "01:01"), (level.timeText.text, level.timeTextFPS.text));

        Wait(1050);
        Assert.Equal("01:00", level.timeText.text);
        Assert.Contains("Animate", Scenes.Get<Animator>("SubmitButton").triggers);
        Assert.Contains("SubmitButtonAnimate", level.firstPersonUIAnimator.triggers);

        // Dropping the remaining time to 0 ends the attempt on the next frame with the time-up
        // message.
        level.timeToCompleteInSeconds = 0;
        Play.Frames();
        Assert.StartsWith("Time is Up!", level.additionalInfoAboutEnd.text);
        Assert.Equal("00:00", level.textTimeValue.text);
    }

    [Fact]
    public void SubmitNeedsParkThenGradesThePoseInTheBaysOwnFrame()
    {
        TheSceneManagerScript level = Level(3, 1);
        Transform bay = level.parkingZoneCenter;
        level.sceneStart();
        // Submitting in D (3) is refused: no grade is set and the traffic is left active.
        Gear(level, 3);
        level.Submit("OnTime");
        Assert.Equal("Gear must be set to P!", Scenes.Get<Text>("InfoToPlayer").text);
        Assert.Equal("", level.textABCDF.text);
        Assert.All(level.trafficManager.trafficCars, c => Assert.True(c.activeSelf));

        Gear(level, 0);
        // 0.1 across, 0.55 along and 2.5 degrees off a bay turned 50 degrees: tier 8.
        Place(level.playerCar, bay, 0.1f, 0.55f, 2.5f);
        level.Submit("OnTime");
        Assert.Equal(("PASS", "B+"), (level.textPassOrFail.text, level.textABCDF.text));
        Assert.Equal("B+", PlayerPrefs.GetString("Level3"));

        level.sceneStart();
        Place(level.playerCar, bay, 0.5f, 0f, 0f);
        level.Submit("OnTime");
        Assert.Equal(("FAIL", "F"), (level.textPassOrFail.text, level.textABCDF.text));
        // A FAIL on the next attempt leaves the stored B+ in place.
        Assert.Equal("B+", PlayerPrefs.GetString("Level3"));
    }

    [Fact]
    public void OwnLaddersGradeAndOutOfTimeInGearCostsAStep()
    {
        TheSceneManagerScript level = Level(16, 3);
        Transform bay = level.parkingZoneCenter;
        level.sceneStart();
        Gear(level, 3);
        // Overtaking grades z tight and x loose: the default would give C- here.
        Place(level.playerCar, bay, 0.3f, 0.05f, 1f);
        // Submitted out of time while in D, the A this pose earns on time drops one step to A-.
        level.Submit("OutOfTime");
        Assert.Equal("A-", level.textABCDF.text);
        Assert.Equal("A-", PlayerPrefs.GetString("Level16"));

        level.sceneStart();
        Play.Frames();
        Place(level.playerCar, bay, 0.3f, 0.05f, 1f);
        level.Submit("OnTime");
        // The on-time A then replaces the stored A-, and the time text is stored beside it.
        Assert.Equal("A", PlayerPrefs.GetString("Level16"));
        Assert.Equal(level.textTimeValue.text, PlayerPrefs.GetString("Level16Time"));

        // Then the car is shown moving from where it stopped into the bay.
        Play.Seconds(2.5f);
        // Within 2.5 s the car must be within 0.02 of the bay and within 0.5 degrees of its
        // rotation, with its collider off.
        Assert.True(Vector3.Distance(bay.position, level.playerCar.transform.position) < 0.02f);
        Assert.True(Quaternion.Angle(bay.rotation, level.playerCar.transform.rotation) <= 0.5f);
        Assert.False(level.playerCarCollider.enabled);
    }

    [Fact]
    public void ACrashFailsTheAttemptAndAHitPedestrianIsPutBackNextStart()
    {
        TheSceneManagerScript level = Level(1, 1);
        level.sceneStart();
        GameObject walker = Scenes.Get("Walker");
        Vector3 home = walker.transform.position;
        Play.Seconds(2f);
        Assert.NotEqual(home, walker.transform.position);

        // The car touching the walker damages it and fails the attempt without storing a grade.
        Play.Touch(level.playerCarCollider.gameObject, walker);
        Assert.True(level.mobileCarController.isDamaged);
        Assert.Equal(("FAIL", "F"), (level.textPassOrFail.text, level.textABCDF.text));
        Assert.Equal("The Car Has Been Damaged!", level.additionalInfoAboutEnd.text);
        Assert.False(PlayerPrefs.HasKey("Level1"));

        // The next start must put the walker home and clear the damage; the walker then moves
        // again.
        level.sceneStart();
        Assert.Equal(home, walker.transform.position);
        Assert.False(level.mobileCarController.isDamaged);
        Play.Seconds(2f);
        Assert.NotEqual(home, walker.transform.position);
    }

    [Fact]
    public void ExitIsRefusedWithoutRoomAndTheMessageGoesBackAfterFiveSeconds()
    {
        TheSceneManagerScript level = Level(1, 1);
        level.sceneStart();
        GameObject wall = new GameObject("Wall", typeof(BoxCollider));
        // A thin wall 2 units to the car's left blocks the exit space.
        wall.transform.position = level.playerCar.transform.position - level.playerCar.transform.right * 2f;
        wall.GetComponent<BoxCollider>().size = new Vector3(0.4f, 3f, 6f);

        level.CarExit();
        Text info = Scenes.Get<Text>("InfoToPlayer");
        Assert.Equal("Not Enough Space to Exit!", info.text);
        Assert.False(level.playerFPS.activeSelf);
        Play.Seconds(5.02f);
        Assert.Equal("Let's park this Car!", info.text);

        // Layer 2 is Unity's built-in Ignore Raycast layer, and with the wall moved there the same
        // exit goes through.
        wall.layer = 2;
        level.CarExit();
        Assert.True(level.playerFPS.activeSelf);
        Assert.Equal(level.actualPlayerExitPosition.position, level.playerFPS.transform.position);
        Assert.Equal((false, true), (level.canvasCar.activeSelf, level.canvasFPS.activeSelf));

        level.CarEnter();
        Assert.Equal((false, true, true), (level.playerFPS.activeSelf, level.interiorCarCamera.activeSelf, level.canvasCar.activeSelf));
    }

    [Fact]
    public void LeavingTheAreaPutsTheCarBackOrThePlayerBesideIt()
    {
        TheSceneManagerScript level = Level(1, 1);
        level.sceneStart();
        Play.Frames();
        // The car is moved far off to (80, 0, 80), and touching the border puts it back at the
        // start.
        level.playerCar.transform.position = new Vector3(80, 0, 80);
        Play.Touch(Scenes.Get("Border"), level.playerCarCollider.gameObject);
        Assert.Equal(level.carStartPosition.position, level.playerCar.transform.position);

        level.CarExit();
        level.playerFPS.transform.position = new Vector3(80, 0, 80);
        Play.Touch(Scenes.Get("Border"), level.playerFPS);
        // On foot, the border puts the player 4 units along world +z from the car.
        Assert.Equal(level.playerCar.transform.position + Vector3.forward * 4, level.playerFPS.transform.position);

        GameObject wall = new GameObject("Wall", typeof(BoxCollider));
        // The exit room counts the wall but not the player, and OnTriggerExit clears it.
        Play.Touch(Scenes.Get("ExitRoom"), level.playerFPS);
        Assert.False(StaticClasses.carExitEnoughRoom.isColliding);
        Play.Touch(Scenes.Get("ExitRoom"), wall);
        Assert.True(StaticClasses.carExitEnoughRoom.isColliding);
        Play.Touch(Scenes.Get("ExitRoom"), wall, "OnTriggerExit");
        Assert.False(StaticClasses.carExitEnoughRoom.isColliding);
    }

    [Fact]
    public void PauseStopsTheTimerAndResumeLetsItGoOn()
    {
        TheSceneManagerScript level = Level(1, 1);
        level.sceneStart();
        level.PauseButtonPressed();
        // 1.1 s passes while paused, yet after resume the timer still reads 02:00; only a further
        // 1.1 s takes it to 01:59.
        Wait(1100);
        level.SettingsButtonPressed();
        level.BackFromSettings();
        Assert.Equal(new[] { "On", "SettingsOn", "SettingsOff" }, Scenes.Get<Animator>("OnPauseMenu").triggers);
        level.ResumeButtonPressed();
        Play.Frames();
        Assert.Equal("02:00", level.timeText.text);
        Wait(1100);
        Assert.Equal("01:59", level.timeText.text);
        Assert.Equal(new[] { "Off", "On" }, Scenes.Get<Animator>("DrivingDashboard").triggers);

        level.PauseButtonPressedFromFirstPerson();
        Wait(1100);
        level.SettingsButtonPressedFromFirstPerson();
        level.BackFromSettingsFromFirstPerson();
        level.ResumeButtonPressedFromFirstPerson();
        Play.Frames();
        // The first-person pause also holds the timer, at 01:59.
        Assert.Equal("01:59", level.timeText.text);
        Assert.Equal(new[] { "On", "SettingsOn", "SettingsOff", "Off" }, level.firstPersonOnPauseMenuAnimator.triggers);

        // Free drive has both pause menus, and each gets its own full On, SettingsOn, SettingsOff,
        // Off sequence.
        SceneManagerFreeDrive freeDrive = FreeDrive();
        freeDrive.PauseButtonPressedFromFirstPerson();
        freeDrive.SettingsButtonPressedFromFirstPerson();
        freeDrive.BackFromSettingsFromFirstPerson();
        freeDrive.ResumeButtonPressedFromFirstPerson();
        freeDrive.PauseButtonPressed();
        freeDrive.SettingsButtonPressed();
        freeDrive.BackFromSettings();
        freeDrive.ResumeButtonPressed();
        Assert.Equal(new[] { "On", "SettingsOn", "SettingsOff", "Off" }, Scenes.Get<Animator>("FirstPersonOnPauseMenu").triggers);
        Assert.Equal(new[] { "On", "SettingsOn", "SettingsOff", "Off" }, Scenes.Get<Animator>("OnPauseMenu").triggers);
    }
}
