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

    protected static Vector3 Pos(float x, float y, float z) => new Vector3(x, y, z);
}
