// The start: plays the game once through, as a player would, and prints what the screens show.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // The builders are stored in Engine.sceneBuilders by build index, so this has to run
        // before the first scene is loaded.
        Scenes.Register();
        Engine.LoadScene(Scenes.MainMenu);
        Play.Frames();
        PrintCards("Main menu");

        // UntilLoaded waits until the load count has changed and build index 1 is active, running
        // at most 250 frames (5 s at 0.02 s each), then one more frame.
        Scenes.Get<GameController>("GameController").LoadByIndex(1);
        Play.UntilLoaded(1);
        TheSceneManagerScript level = StaticClasses.theSceneManagerScript;
        GameObject car = level.playerCar;
        Console.WriteLine($"Level 1 chosen: the car waits in its bay at {Scenes.Get("Level1").transform.GetChild(0).position}; the sign faces {level.parkHereTextLookAt.cameraTransformToLookAt.name}");

        // The car's position is printed one frame after the attempt starts, so the start has had a
        // frame to place it.
        level.sceneStart();
        Play.Frames();
        Console.WriteLine($"Attempt started: the car is at {car.transform.position}, time left {level.timeText.text}, \"{Scenes.Get<Text>("InfoToPlayer").text}\"");

        RCC_MobileButtonsEdited buttons = level.mobileButtons;
        // The brake is held for 10 frames (0.2 s) before the gear handle moves. The car canvas
        // gives GearPRND this button as its brake, and Slide sets the value only if the handle is
        // interactable by then.
        Play.Press(buttons.brakeButton.gameObject);
        Play.Seconds(0.2f);
        Play.Slide(buttons.gearHandle, 3);
        Play.Release(buttons.brakeButton.gameObject);
        Play.Press(buttons.gasButton.gameObject);
        Console.WriteLine($"Brake held, gear handle to D ({buttons.gearHandle.value}), gas pressed");
        // Each DriveFrame runs one engine frame, then moves the car along its forward axis. Gas is
        // held until the car passes z = 18.
        while (car.transform.position.z < 18) { Play.DriveFrame(car); }
        Play.Release(buttons.gasButton.gameObject);
        MobileCarController controller = level.mobileCarController;
        Console.WriteLine($"Gas released at {car.transform.position.z:0.0} m, {controller.mySpeed:0.0} km/h, gear {level.drivetrain.gear}");
        float speed = level.drivetrain.velo;
        // DriveFrame removes brake × 8 m/s² of speed each second, so at full brake a speed v stops
        // in v²/16 m. The car coasts until that distance plus 0.5 m is left before z = 30, where
        // the level 1 bay sits. For example, at 8 m/s the gas stays off until z ≥ 25.5.
        while (car.transform.position.z < 30 - speed * speed / 16 - 0.5f) { Play.DriveFrame(car); speed = level.drivetrain.velo; }
        Play.Press(buttons.brakeButton.gameObject);
        // The loop ends because DriveFrame sets the speed to exactly zero once it is no larger
        // than one frame's braking.
        while (level.drivetrain.velo > 0) { Play.DriveFrame(car); }
        Console.WriteLine($"Braked to a stop at {car.transform.position}, brake torque {car.GetComponent<Axles>().frontAxle.brakeFrictionTorque}");
        // Handle value 0 is P, as value 3 was D above.
        Play.Slide(buttons.gearHandle, 0);
        Play.Frames();
        Console.WriteLine($"Gear handle to P ({buttons.gearHandle.value}), drivetrain gear {level.drivetrain.gear}");

        level.Submit("OnTime");
        Play.Frames();
        Console.WriteLine($"Submitted: {level.textPassOrFail.text}, grade {level.textABCDF.text}, time {level.textTimeValue.text}");

        level.MainMenuButtonPressed();
        // The main menu is build index 0, so the cards are rebuilt and printed afresh.
        Play.UntilLoaded(Scenes.MainMenu);
        PrintCards("Back to the main menu");

        Scenes.Get<GameController>("GameController").LoadFreeDrive();
        Play.UntilLoaded(Scenes.FreeDrive);
        SceneManagerFreeDrive freeDrive = UnityEngine.Object.FindObjectOfType<SceneManagerFreeDrive>();
        Console.WriteLine($"Free drive: the player walks, at {Scenes.Get("PlayerFPS").transform.position}; the car canvas is {(Scenes.Get("RCCCanvas").activeSelf ? "shown" : "hidden")}");
        GameObject carB = Scenes.Get("CarB");
        // Walking into the car is acted out by sending the player's object a hit carrying CarB's
        // body collider, which is the collider PlayerCar tagged for that car.
        Scenes.Get("PlayerFPS").SendMessage("OnControllerColliderHit", new ControllerColliderHit(carB.transform.Find("CarBBody").GetComponent<Collider>()));
        freeDrive.CarEnter();
        Play.Frames();
        Console.WriteLine($"Walked into CarB and pressed Enter: driving {freeDrive.currentActiveCar.name}, follow camera at {Scenes.Get("RCCCamera").transform.position}");
        freeDrive.ChangeCamera();
        // 25 frames (0.5 s) pass before the interior view and mirror are read.
        Play.Seconds(0.5f);
        Console.WriteLine($"Camera changed: interior view {(Scenes.Get("InteriorCamera").activeSelf ? "on" : "off")}, left mirror shows \"{freeDrive.leftMirrorTexture.content}\"");
        // A second change returns to the follow camera.
        freeDrive.ChangeCamera();
        Play.Frames();
        Console.WriteLine($"Camera changed back: follow camera {(Scenes.Get("RCCCamera").activeSelf ? "on" : "off")}");
        freeDrive.CarExit();
        Play.Frames();
        Console.WriteLine($"Exited: the player stands at {Scenes.Get("PlayerFPS").transform.position}, beside CarB at {carB.transform.position}");
    }

    static void PrintCards(string screen, int count = 3)
    {
        Console.WriteLine(screen + ":");
        for (int i = 1; i <= count; i++)
        {
            // Each card is found by name from named, but its texts are found through the card
            // itself, because every card's children share the same names.
            Transform card = Scenes.Get("LevelCard" + i).transform;
            Text grade = card.Find("ABCDF").GetComponent<Text>();
            // A card whose "no attempt" text is enabled is reported as having no attempt, and its
            // grade and time are not read.
            Console.WriteLine(card.Find("NoAttempt").GetComponent<Text>().enabled
                ? $"  Level {i}: no attempt"
                : $"  Level {i}: {card.Find("Level").GetComponent<Text>().text} grade {grade.text} ({grade.color}), time {card.Find("TimeValue").GetComponent<Text>().text}");
        }
    }
}
