/*
 * Checks the level's smaller helpers: the gate and submit zone triggers, and the render rates of
 * the mirror, scene and third-person cameras, counted through RenderTexture.writes. It also covers
 * the on-screen frame time label, the editor printouts and gizmos, and the touch wrapper.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HelperTests : SceneTest
{
    [Fact]
    public void TheGateOpensForThePlayersCarAndTheSubmitZonePrompts()
    {
        TheSceneManagerScript level = Level(1, 1);
        Animator gate = Scenes.Get<Animator>("EntryToParkingGate");
        // The walker touching the gate sensor must fire nothing; only the player's car collider
        // sets Open.
        Play.Touch(Scenes.Get("ParkingGateEntry"), Scenes.Get("Walker"));
        Assert.Empty(gate.triggers);
        Play.Touch(Scenes.Get("ParkingGateEntry"), level.playerCarCollider.gameObject);
        Assert.Equal(new[] { "Open" }, gate.triggers);

        Play.Touch(Scenes.Get("SubmitZone"), level.playerCarCollider.gameObject);
        Assert.Contains("SubmitPrompt", Scenes.Get<Animator>("DrivingDashboard").triggers);
    }

    [Fact]
    public void MirrorsRenderAtTheirRateOnlyWhileEnabled()
    {
        TheSceneManagerScript level = Level(1, 1);
        RenderTexture mirror = level.leftMirror.GetComponent<Camera>().targetTexture;
        Assert.Equal(0, mirror.writes);
        level.sceneStart();
        Play.Seconds(1f);
        // 9 to 11 writes in a second is about one every 0.1 s, with room for frame rounding. After
        // CarExit the count must stop.
        Assert.InRange(mirror.writes, 9, 11);
        level.CarExit();
        int writes = mirror.writes;
        Play.Seconds(1f);
        Assert.Equal(writes, mirror.writes);

        // The scene camera copies a new frame every second frame and shows the saved one.
        level.Submit("OnTime");
        RenderTexture saved = level.sceneCamera.GetComponent<LessFrame>().m_SavedTexture;
        writes = saved.writes;
        Play.Frames(10);
        // Ten frames giving 5 new writes is one copy every second frame.
        Assert.Equal(5, saved.writes - writes);
        Assert.Equal(saved.content, Engine.screen.content);

        // The frame time is drawn on screen.
        Play.Seconds(3f);
        // 20.0 ms per frame is 1000 / 20 = 50 fps.
        Assert.Contains("20.0 ms (50 fps)", GUI.labels);

        FreeDrive();
        RenderTexture thirdPerson = Scenes.Get<Camera>("TPSCamera").targetTexture;
        writes = thirdPerson.writes;
        Play.Seconds(1f);
        // 4 to 6 writes a second, about half the mirror rate.
        Assert.InRange(thirdPerson.writes - writes, 4, 6);
    }

    [Fact]
    public void EditorHelpersListTheTrafficAndDrawTheBrakeZones()
    {
        string printed = Printed(() =>
        {
            Level(13, 2);
            Play.Frames(3);
        });
        string[] lines = printed.Split('\n').Select(l => l.Trim()).ToArray();
        // Each traffic car name must appear on exactly one trimmed printed line.
        Assert.All(new[] { "BlueAudi", "YellowChevrolet", "RedAudi", "GreenSedan", "GreyVan", "WhiteTaxi" }, car => Assert.Single(lines, car));

        Level(1, 1);
        Engine.DrawGizmos();
        var cube = Assert.Single(Gizmos.cubes);
        Assert.Equal((Scenes.Get("BrakeZone").transform.position, new Vector3(10, 4, 30), 0.25f), (cube.center, cube.size, cube.color.a));

        // The touch's screen position becomes a Vector3 with z set to 0.
        Assert.Equal(new Vector3(3, 4, 0), SyvoTra.WrappedTouch.FromTouch(new Touch { position = new Vector2(3, 4) }).Position);
    }
}
