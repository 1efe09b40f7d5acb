using UnityEngine;
using Xunit;

// The engine is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh install: no saved settings, the example's scenes.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        QualitySettings.SetQualityLevel(2);
        StaticClasses.steeringMethod = "Wheel";
        StaticClasses.SCREEN_WIDTH_VALUE = StaticClasses.SCREEN_HEIGHT_VALUE = 0;
        Screen.SetResolution(1920, 1080, true);
        Input.acceleration = Vector3.zero;
        Input.touches = new Touch[0];
    }

    protected static GameController Menu()
    {
        Engine.LoadScene(Scenes.MainMenu);
        Play.Frames();
        return Scenes.Get<GameController>("GameController");
    }

    /// <summary>Chooses a level on the main menu, as the player does, and waits for its scene.</summary>
    protected static TheSceneManagerScript Level(int levelNumber, int buildIndex)
    {
        Menu().LoadByIndex(levelNumber);
        Play.UntilLoaded(buildIndex);
        return StaticClasses.theSceneManagerScript;
    }

    protected static SceneManagerFreeDrive FreeDrive()
    {
        Menu().LoadFreeDrive();
        Play.UntilLoaded(Scenes.FreeDrive);
        return Object.FindObjectOfType<SceneManagerFreeDrive>();
    }

    /// <summary>What the game printed while the action ran: logs, analytics and ad calls.</summary>
    protected static string Printed(System.Action action)
    {
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter printed = new System.IO.StringWriter();
        System.Console.SetOut(printed);
        try { action(); }
        finally { System.Console.SetOut(console); }
        return printed.ToString();
    }

    /// <summary>Real time passes, for the game's stopwatches, then a frame runs.</summary>
    protected static void Wait(int milliseconds)
    {
        System.Threading.Thread.Sleep(milliseconds);
        Play.Frames();
    }

    /// <summary>Runs frames until the condition holds, failing after the given game time.</summary>
    protected static void Until(System.Func<bool> condition, float maxSeconds = 30f)
    {
        for (float t = 0; !condition(); t += Play.FrameTime)
        {
            Assert.True(t < maxSeconds, "still waiting after " + maxSeconds + " s");
            Play.Frames();
        }
    }

    /// <summary>The P/R/N/D handle set by hand, read by the buttons in the next frame.</summary>
    protected static void Gear(TheSceneManagerScript level, float value)
    {
        level.mobileButtons.gearHandle.value = value;
        Play.Frames();
    }

    protected static void Place(GameObject car, Transform bay, float across, float along, float turn)
    {
        car.transform.position = bay.position + bay.right * across + bay.forward * along;
        car.transform.rotation = bay.rotation * Quaternion.Euler(0, turn, 0);
    }
}
