/*
 * Drives the main menu and level scenes through the SceneTest helpers and checks what the player
 * sees and what is saved. It covers level cards filled from PlayerPrefs results, which map a
 * chosen level loads, fades and an ad before loads, and the quality and steering settings. Each
 * test starts from the base-class reset: empty PlayerPrefs, Wheel steering, quality 2 and
 * 1920x1080. Any PlayerPrefs seed must therefore be written before Menu() or Level() loads the
 * scene that reads it. Settings chosen in one scene are checked after a later load, since they
 * travel through PlayerPrefs and StaticClasses.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Finds the child Text named part under the object "LevelCard" plus the number. For example,
    /// Card(2, "ABCDF") reads child "ABCDF" of "LevelCard2". The lookup runs on every call, so it
    /// reads the cards of whichever menu is loaded now.
    /// </summary>
    static Text Card(int level, string part) => Scenes.Get("LevelCard" + level).transform.Find(part).GetComponent<Text>();

    [Fact]
    public void CardsShowTheSavedResultOrNoAttempt()
    {
        // Results must be saved before Menu(), because the cards are read when the menu loads; as
        // the asserts below show, "B" counts as passed in green and "F" as failed in red.
        PlayerPrefs.SetString("Level1", "B");
        PlayerPrefs.SetString("Level1Time", "01:05");
        PlayerPrefs.SetString("Level2", "F");
        PlayerPrefs.SetString("Level2Time", "02:00");
        Menu();

        Assert.Equal(("PASSED!", Color.green), (Card(1, "Level").text, Card(1, "Level").color));
        Assert.Equal(("B", Color.green, "01:05"), (Card(1, "ABCDF").text, Card(1, "ABCDF").color, Card(1, "TimeValue").text));
        Assert.False(Card(1, "NoAttempt").enabled);
        Assert.Equal(("FAILED!", Color.red), (Card(2, "Level").text, Card(2, "Level").color));
        Assert.Equal(Color.red, Card(2, "ABCDF").color);
        // Level 3 has no saved keys, so its card should show only NoAttempt and hide the grade.
        Assert.True(Card(3, "NoAttempt").enabled);
        Assert.False(Card(3, "ABCDF").enabled);
    }

    [Fact]
    public void ChosenLevelLoadsItsMapAndLevel()
    {
        // Level 14 is expected in build index 2 with only the Level2 object active, so the scene
        // index and the active map object are checked separately.
        Level(14, 2);
        Assert.Equal(2, Engine.activeSceneIndex);
        Assert.Equal(2, StaticClasses.LevelScene);
        Assert.True(Scenes.Get("Level2").activeSelf);
        Assert.False(Scenes.Get("Level1").activeSelf);

        // Levels 19-30 have a map of their own, apart from the free drive.
        Level(19, 5);
        Assert.Equal(5, Engine.activeSceneIndex);
        // For level 19 the YellowChevrolet object is expected at child 5 of Level1, so the start
        // spot is taken from that object's children by index.
        Assert.Equal(Scenes.Get("Level1").transform.GetChild(5).position, Scenes.Get("YellowChevrolet").transform.position);
        // FreeDrive() goes back through the menu, so this also checks that leaving a level for
        // free drive ends at the Scenes.FreeDrive index.
        Assert.NotNull(FreeDrive());
        Assert.Equal(Scenes.FreeDrive, Engine.activeSceneIndex);
    }

    [Fact]
    public void NextLevelShowsAnAdFirst()
    {
        // Level 2 is in build index 1, and the next level is expected in that same scene with
        // Level3 active and LevelNumberAbs set to 3.
        TheSceneManagerScript level = Level(2, 1);
        // Printed redirects Console.Out only while the lambda runs, so the wait for the load sits
        // inside it to capture everything printed up to the load.
        string printed = Printed(() =>
        {
            level.gameController.LoadNextLevel();
            Play.UntilLoaded(1);
        });
        Assert.Contains("Appodeal: show", printed);
        Assert.Equal(3, StaticClasses.LevelNumberAbs);
        Assert.True(Scenes.Get("Level3").activeSelf);
    }

    [Fact]
    public void RestartAndMainMenuButtonsFadeThenLoad()
    {
        TheSceneManagerScript level = Level(1, 1);
        // The restart only fires the Fade trigger at first: after 2.9 s the same manager is still
        // registered, and only the reload replaces it in StaticClasses.
        level.RestartButtonPressed();
        Assert.Contains("Fade", Scenes.Get<Animator>("Fade").triggers);
        Play.Seconds(2.9f);
        Assert.Same(level, StaticClasses.theSceneManagerScript);
        Play.UntilLoaded(1);
        Assert.NotSame(level, StaticClasses.theSceneManagerScript);

        // From first person the menu button uses its own FirstPersonFade animator, not Fade.
        StaticClasses.theSceneManagerScript.MainMenuButtonPressedFromFirstPerson();
        Assert.Contains("Fade", Scenes.Get<Animator>("FirstPersonFade").triggers);
        Play.UntilLoaded(Scenes.MainMenu);

        // Free drive has its own first-person menu button on SceneManagerFreeDrive, which must
        // also end on Scenes.MainMenu.
        FreeDrive().MainMenuButtonFromFirstPerson();
        Play.UntilLoaded(Scenes.MainMenu);
        Assert.Equal(Scenes.MainMenu, Engine.activeSceneIndex);

        // R reloads the scene it is in.
        Level(1, 1);
        // Adding R to keysUp stands for a key release; after the reload the index must still be 1.
        Input.keysUp.Add(KeyCode.R);
        Play.UntilLoaded(1);
        Assert.Equal(1, Engine.activeSceneIndex);
    }

    [Fact]
    public void LowQualityIsSavedAndScalesTheScreenUntilAnotherIsChosen()
    {
        GameController menu = Menu();
        // Toggles are given in Low, Normal, High order; on a fresh install Normal starts on.
        Toggle[] quality = Scenes.Toggles("ToggleQualityLow", "ToggleQualityNormal", "ToggleQualityHigh");
        Assert.True(quality[1].isOn);

        // Play.Choose turns on the first toggle of the group, and SetQuality then reads the group.
        // Low saves 0, sets level 0 and scales 1920x1080 by 0.8 to 1536x864.
        Play.Choose(quality[0], quality);
        menu.SetQuality();
        Assert.Equal((0, 0, 1536, 864), (PlayerPrefs.GetInt("QualitySettings"), QualitySettings.GetQualityLevel(), Screen.width, Screen.height));
        // Choosing Low again must leave 1536x864, not shrink it further to 1228x691, so the scale
        // applies to the full size and not the reduced one.
        Play.Choose(quality[0], quality);
        menu.SetQuality();
        Assert.Equal((1536, 864), (Screen.width, Screen.height));
        // High saves 4, sets level 4 and brings back the full 1920x1080.
        Play.Choose(quality[2], quality);
        menu.SetQuality();
        Assert.Equal((4, 4, 1920, 1080), (PlayerPrefs.GetInt("QualitySettings"), QualitySettings.GetQualityLevel(), Screen.width, Screen.height));

        // The saved level is applied when the next scene loads.
        QualitySettings.SetQualityLevel(2);
        Menu();
        Assert.Equal(4, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void FirstPersonQualityIsAppliedAndTheOtherTogglesFollow()
    {
        PlayerPrefs.SetInt("QualitySettings", 4);   // a player who saved High before
        TheSceneManagerScript level = Level(1, 1);
        // Low is chosen from the level's first-person toggles despite the saved High. CarEnter
        // must then copy that choice to the main toggles: Low on, Normal off.
        Play.Choose(level.lowQualityToggleFromFirstPerson, level.normalQualityToggleFromFirstPerson, level.highQualityToggleFromFirstPerson);
        level.SetQualityFromFirstPerson();
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        level.CarEnter();
        Assert.True(Scenes.Get<Toggle>("ToggleQualityLow").isOn);
        Assert.False(Scenes.Get<Toggle>("ToggleQualityNormal").isOn);

        // Free drive's first-person toggles should start on Low; choosing High there and calling
        // SetQuality saves 4 and applies it.
        SceneManagerFreeDrive freeDrive = FreeDrive();
        Assert.True(freeDrive.lowQualityToggleFromFirstPerson.isOn);
        Play.Choose(freeDrive.highQualityToggleFromFirstPerson, freeDrive.lowQualityToggleFromFirstPerson, freeDrive.normalQualityToggleFromFirstPerson);
        freeDrive.SetQuality();
        Assert.Equal((4, 4), (PlayerPrefs.GetInt("QualitySettings"), QualitySettings.GetQualityLevel()));
    }

    [Fact]
    public void FirstRunSavesWheelAndTheMenuOnlySavesTheChoice()
    {
        // On a fresh install, loading the menu saves "Wheel" and turns ToggleWheel on.
        GameController menu = Menu();
        Assert.Equal("Wheel", PlayerPrefs.GetString("SteeringMethod"));
        Toggle[] steering = Scenes.Toggles("ToggleWheel", "ToggleArrow", "ToggleTilt");
        Assert.True(steering[0].isOn);

        Play.Choose(steering[1], steering);
        // The main-menu setter only saves the choice. StaticClasses.steeringMethod stays "Wheel"
        // until the next menu load reads "Arrow" back.
        menu.SetSteeringMethodFromMainMenu();
        Assert.Equal("Arrow", PlayerPrefs.GetString("SteeringMethod"));
        Assert.Equal("Wheel", StaticClasses.steeringMethod);
        Menu();
        Assert.Equal("Arrow", StaticClasses.steeringMethod);
        Assert.True(Scenes.Get<Toggle>("ToggleArrow").isOn);
    }

    [Fact]
    public void EachSteeringChoiceChangesWhatSteersTheCar()
    {
        // sceneStart sets up the mobile buttons for Wheel: the wheel is shown and the arrow
        // buttons are hidden.
        TheSceneManagerScript level = Level(1, 1);
        level.sceneStart();
        RCC_MobileButtonsEdited buttons = level.mobileButtons;
        Assert.Equal((true, false), (buttons.steeringWheel.gameObject.activeSelf, buttons.rightButton.gameObject.activeSelf));
        Toggle[] steering = Scenes.Toggles("ToggleWheel", "ToggleArrow", "ToggleTilt");
        // A wheel value of -0.5 and a tilt of 0.2 on x are set first, so each method yields a
        // steering value of its own.
        buttons.steeringWheel.value = -0.5f;
        Input.acceleration = new Vector3(0.2f, 0, 0);

        Play.Choose(steering[1], steering);
        level.gameController.SetSteeringMethod();
        // With Arrow chosen, holding the right button for 0.5 s should bring steering to 1 and
        // hide the wheel.
        Play.Press(buttons.rightButton.gameObject);
        Play.Seconds(0.5f);
        Assert.Equal(("Arrow", 1f), (PlayerPrefs.GetString("SteeringMethod"), level.mobileCarController.steering));
        Assert.False(buttons.steeringWheel.gameObject.activeSelf);
        Assert.True(buttons.leftButton.gameObject.activeSelf);

        // Tilt chosen from first person is saved as "Gyro", and the 0.2 tilt is expected to become
        // 0.2 × 3 = 0.6.
        Play.Choose(level.tiltSteeringToggleFromFirstPerson, level.wheelSteeringToggleFromFirstPerson, level.arrowSteeringToggleFromFirstPerson);
        level.SetSteeringMethodFromFirstPerson();
        Play.Frames(3);
        // Tilt is scaled by 3 below 20 km/h.
        Assert.Equal(("Gyro", 0.6f), (PlayerPrefs.GetString("SteeringMethod"), level.mobileCarController.steering), new CloseTo());
        Assert.False(buttons.rightButton.gameObject.activeSelf);

        // Choosing Wheel again returns steering to the wheel's -0.5. StaticClasses is updated at
        // once, unlike with the main-menu setter.
        Play.Choose(steering[0], steering);
        level.gameController.SetSteeringMethod();
        Play.Frames(2);
        Assert.Equal(("Wheel", -0.5f), (StaticClasses.steeringMethod, level.mobileCarController.steering));

        // Free drive should start with Wheel on, read from the setting; choosing Arrow there is
        // saved to PlayerPrefs.
        SceneManagerFreeDrive freeDrive = FreeDrive();
        Assert.True(freeDrive.wheelSteeringToggleFromFirstPerson.isOn);
        Play.Choose(freeDrive.arrowSteeringToggleFromFirstPerson, freeDrive.wheelSteeringToggleFromFirstPerson, freeDrive.tiltSteeringToggleFromFirstPerson);
        freeDrive.SetSteeringMethodFromFirstPerson();
        Assert.Equal("Arrow", PlayerPrefs.GetString("SteeringMethod"));
    }

    /// <summary>
    /// Compares (method, steering) pairs by exact name and by steering within 1e-4. GetHashCode is
    /// constant; Assert.Equal with a comparer calls only Equals.
    /// </summary>
    class CloseTo : System.Collections.Generic.IEqualityComparer<(string, float)>
    {
        public bool Equals((string, float) a, (string, float) b) => a.Item1 == b.Item1 && System.Math.Abs(a.Item2 - b.Item2) < 1e-4f;
        public int GetHashCode((string, float) value) => 0;
    }
}
