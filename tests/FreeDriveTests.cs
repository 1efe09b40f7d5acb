/*
 * Walks through free-drive mode. Collider hits sent to the player object choose a car, and
 * CarEnter, ChangeCamera and CarExit then switch between walking, the chase camera and the
 * interior view. A second test samples the first-person message every 250 ms to follow the ad
 * countdown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FreeDriveTests : SceneTest
{
    [Fact]
    public void ThePlayerDrivesTheCarWalkedIntoAndGetsOutBesideIt()
    {
        SceneManagerFreeDrive freeDrive = FreeDrive();
        GameObject carA = Scenes.Get("CarA"), carB = Scenes.Get("CarB"), player = Scenes.Get("PlayerFPS");
        // CarB is hit last, so it is the car expected to be entered, and CarA is left without
        // mobileButtons.
        player.SendMessage("OnControllerColliderHit", new ControllerColliderHit(carA.transform.Find("CarABody").GetComponent<Collider>()));
        player.SendMessage("OnControllerColliderHit", new ControllerColliderHit(carB.transform.Find("CarBBody").GetComponent<Collider>()));
        freeDrive.CarEnter();
        Play.Frames();

        Assert.Same(carB, freeDrive.currentActiveCar);
        Assert.NotNull(carB.GetComponent<MobileCarController>().mobileButtons);
        Assert.Null(carA.GetComponent<MobileCarController>().mobileButtons);
        Assert.Same(carB, Scenes.Get<RCC_Camera>("RCCCamera").playerCar);
        Assert.True(Vector3.Distance(carB.transform.position, Scenes.Get("RCCCamera").transform.position) < 7f);
        Assert.Equal((true, false), (Scenes.Get("RCCCanvas").activeSelf, player.activeSelf));

        // The interior view: the three mirror cameras render into the scene's mirror textures.
        RenderTexture[] mirrors = { freeDrive.leftMirrorTexture, freeDrive.rightMirrorTexture, freeDrive.middleMirrorTexture };
        freeDrive.ChangeCamera();
        // Mirror write counts are taken before and after half a second. The interior view must add
        // at least 4 each, and switching back must add none.
        int[] before = mirrors.Select(m => m.writes).ToArray();
        Play.Seconds(0.5f);
        Assert.True(Scenes.Get("InteriorCamera").activeSelf);
        Assert.Same(carB.transform, Scenes.Get("InteriorCamera").transform.parent);
        Assert.All(mirrors.Zip(before), m => Assert.True(m.First.writes - m.Second >= 4));
        freeDrive.ChangeCamera();
        before = mirrors.Select(m => m.writes).ToArray();
        Play.Seconds(0.5f);
        Assert.Equal((false, true), (Scenes.Get("InteriorCamera").activeSelf, Scenes.Get("RCCCamera").activeSelf));
        Assert.Equal(before, mirrors.Select(m => m.writes));

        freeDrive.CarExit();
        Assert.Equal(carB.transform.Find("ActualPlayerExitPosition").position, player.transform.position);
        Assert.Equal((true, false), (player.activeSelf, Scenes.Get("RCCCanvas").activeSelf));
        Assert.Null(freeDrive.currentActiveCar);
        Assert.Null(carB.GetComponent<MobileCarController>().mobileButtons);

        // Out of the interior view and in again: the first press still goes to the interior.
        freeDrive.CarEnter();
        freeDrive.ChangeCamera();
        // Exiting in the interior view and entering again must not leave the view toggle flipped,
        // or the next ChangeCamera would pick the chase camera.
        freeDrive.CarExit();
        freeDrive.CarEnter();
        freeDrive.ChangeCamera();
        Assert.True(Scenes.Get("InteriorCamera").activeSelf);
    }

    [Fact] // The ad comes a minute into the drive and the next 30 s later, so this one takes 88 s.
    public void AnAdIsCountedDownFromThreeSeconds()
    {
        SceneManagerFreeDrive freeDrive = FreeDrive();
        List<string> shown = new List<string>();
        // Each call waits 250 ms and records the text only when it differs from the last one kept,
        // so a message shown for about a second is listed once.
        System.Action watch = () =>
        {
            Wait(250);
            if (shown.LastOrDefault() != freeDrive.infoToPlayerFirstPerson.text) { shown.Add(freeDrive.infoToPlayerFirstPerson.text); }
        };
        string printed = Printed(() =>
        {
            // Printed captures console output, so exactly one ad-show line is expected by the 60 s
            // mark.
            while (freeDrive.elapsedTime <= 60) { watch(); }
        });
        Assert.Equal("Enjoy Driving!", Scenes.Get<UnityEngine.UI.Text>("InfoToPlayer").text);
        Assert.Single(printed.Split('\n'), line => line.StartsWith("Appodeal: show"));
        // With the next ad due 30 s after the first, stopping at 88 s catches its countdown at 3
        // and 2 seconds but not at 1.
        while (freeDrive.elapsedTime < 88) { watch(); }
        Assert.Equal(new[] { "", "Ad will be shown in 3 seconds", "Ad will be shown in 2 seconds", "Ad will be shown in 1 second", "Choose Car and Drive!",
            "Ad will be shown in 3 seconds", "Ad will be shown in 2 seconds" }, shown);
    }
}
