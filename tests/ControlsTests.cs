/*
 * Checks the touch driving controls of a level. The gear slider, gas, brake and handbrake are
 * worked through Play, and the tests read back the drivetrain, the car controller, the axle brake
 * torques and the dashboard animator flags. One test reads a UI button's private ramped input
 * through reflection.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ControlsTests : SceneTest
{
    [Fact]
    public void TheGearMovesOnlyWithABrakeHeld()
    {
        TheSceneManagerScript level = Level(1, 1);
        level.sceneStart();
        Play.Frames();
        Slider gear = level.mobileButtons.gearHandle;

        // With no brake held, sliding the gear to 3 (D) is refused: the slider is expected back at
        // 0, with a message and a Prompt trigger on the dashboard.
        Play.Slide(gear, 3);
        Assert.Equal(0, gear.value);
        Assert.Equal("Brake must be pressed and held!", Scenes.Get<Text>("InfoToPlayer").text);
        Assert.Contains("Prompt", Scenes.Get<Animator>("DrivingDashboard").triggers);

        // Pressing the gas in P asks for D.
        Play.Press(level.mobileButtons.gasButton.gameObject);
        Play.Frames();
        Assert.True(Scenes.Get<Animator>("DrivingDashboard").GetBool("ShowPrompt"));

        // In D the prompt goes, though the gas is still held.
        Play.Press(level.mobileButtons.handbrakeButton.gameObject);
        Play.Slide(gear, 3);
        Play.Frames();
        Assert.Equal(3, gear.value);
        Assert.False(Scenes.Get<Animator>("DrivingDashboard").GetBool("ShowPrompt"));
        Play.Release(level.mobileButtons.gasButton.gameObject);
        Assert.True(Scenes.Get<CameraZoom>("InteriorCamera").enabled);
        // 5.02 s leaves a small margin past the five seconds the message stays up.
        Play.Seconds(5.02f);
        Assert.Equal("Let's park this Car!", Scenes.Get<Text>("InfoToPlayer").text);
    }

    [Fact]
    public void GasBrakeAndTorqueFollowTheSpeedBands()
    {
        TheSceneManagerScript level = Level(1, 1);
        level.sceneStart();
        RCC_MobileButtonsEdited buttons = level.mobileButtons;
        MobileCarController car = level.mobileCarController;
        Axles axles = level.playerCar.GetComponent<Axles>();
        // The brake is held for 0.3 s so the slide to D is accepted, then released for 0.3 s so
        // the creep values settle.
        Play.Press(buttons.brakeButton.gameObject);
        Play.Seconds(0.3f);
        Play.Slide(buttons.gearHandle, 3);
        Play.Release(buttons.brakeButton.gameObject);
        Play.Seconds(0.3f);

        // D at a standstill: first gear, creeping at 0.4, soft brakes.
        Assert.Equal((2, 0.4f, 70f, 5f), (level.drivetrain.gear, car.throttle, axles.frontAxle.brakeFrictionTorque, buttons.brakeButton.sensitivity));
        // At 5.4 km/h the expected creep throttle is 0.4 × (1 − 0.54) = 0.184, and the brakes
        // harden to 800 rear torque and 10000 sensitivity.
        level.drivetrain.velo = 1.5f;   // 5.4 km/h
        Play.Frames(2);
        Assert.Equal((800f, 10000f), (axles.rearAxle.brakeFrictionTorque, buttons.brakeButton.sensitivity));
        Assert.Equal(0.4f * (1 - 0.54f), car.throttle, 3);
        level.drivetrain.velo = 5f;     // 18 km/h
        Play.Press(buttons.gasButton.gameObject);
        Play.Seconds(0.3f);
        Assert.Equal((1f, 1000f), (car.throttle, axles.frontAxle.brakeFrictionTorque));

        // R and N with the brake held; a damaged car is held in neutral.
        Play.Press(buttons.brakeButton.gameObject);
        // Slider 1 maps to drivetrain gear 0 (R) and slider 2 to gear 1 (N), while D gave gear 2.
        Play.Slide(buttons.gearHandle, 1);
        Play.Frames();
        Assert.Equal(0, level.drivetrain.gear);
        Play.Slide(buttons.gearHandle, 2);
        Play.Frames();
        Assert.Equal(1, level.drivetrain.gear);
        Play.Slide(buttons.gearHandle, 3);
        // With the slider back at 3, a damaged car is expected in gear 1 with zero throttle and
        // the automatic flag set.
        car.isDamaged = true;
        Play.Frames();
        Assert.Equal((1, 0f, true), (level.drivetrain.gear, car.throttle, level.drivetrain.automatic));

        // The discrete gear button steps from the drivetrain's gear.
        Play.Click(Scenes.Get("GearUpButton"));
        Assert.Equal(2, car.gearNumber);
    }

    [Fact]
    public void ButtonsRampTheirInputWhilePressed()
    {
        Level(1, 1);
        RCC_UIController horn = Scenes.Get<RCC_UIController>("HornButton");
        // The button's ramped input is a private instance field, so it is read through reflection.
        System.Reflection.FieldInfo input = typeof(RCC_UIController).GetField("input", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        Play.Press(horn.gameObject);
        Play.Frames(5);
        // After five frames the input is five frame times of UIButtonSensitivity, to three places.
        // One second after release it is back to 0.
        Assert.Equal(5 * Play.FrameTime * RCC_Settings.Instance.UIButtonSensitivity, (float)input.GetValue(horn), 3);
        Play.Release(horn.gameObject);
        Play.Seconds(1f);
        Assert.Equal(0f, (float)input.GetValue(horn));

        // The parked cars' controller keeps their gear and gives no input.
        GameObject parked = Scenes.Get("BlueAudi");
        // Setting gear 3 by hand and running a frame shows that the parked car's controller leaves
        // the gear alone and keeps throttle at 0.
        parked.GetComponent<Drivetrain>().gear = 3;
        Play.Frames();
        Assert.Equal((3, 0f), (parked.GetComponent<Drivetrain>().gear, parked.GetComponent<DummyCarController>().throttle));
    }
}
