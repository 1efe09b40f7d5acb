// Unity's part at run time, played by the host: frames, touches on the UI and the car's physics.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Play
{
    public const float FrameTime = 0.02f;

    public static void Frames(int count = 1) => Engine.Frames(count, FrameTime);

    public static void Seconds(float seconds) => Frames((int)Math.Ceiling(seconds / FrameTime - 0.001f));

    /// <summary>Runs frames until a scene load that was asked for has happened.</summary>
    public static void UntilLoaded(int buildIndex, float maxSeconds = 5f)
    {
        int loads = Engine.loadCount;
        for (int i = 0; i < maxSeconds / FrameTime && (Engine.loadCount == loads || Engine.activeSceneIndex != buildIndex); i++) { Frames(); }
        Frames();
    }

    public static void Press(GameObject control)
    {
        foreach (IPointerDownHandler handler in control.GetComponents<IPointerDownHandler>()) { handler.OnPointerDown(new PointerEventData()); }
    }

    public static void Release(GameObject control)
    {
        foreach (IPointerUpHandler handler in control.GetComponents<IPointerUpHandler>()) { handler.OnPointerUp(new PointerEventData()); }
    }

    public static void Click(GameObject control)
    {
        foreach (IPointerClickHandler handler in control.GetComponents<IPointerClickHandler>()) { handler.OnPointerClick(new PointerEventData()); }
    }

    /// <summary>A drag on a slider moves it only while it is interactable.</summary>
    public static void Slide(Slider slider, float value)
    {
        Press(slider.gameObject);
        Frames();
        if (slider.interactable) { slider.value = value; }
        Release(slider.gameObject);
        Frames();
    }

    /// <summary>A tap on one toggle of a group: it turns on and the others off.</summary>
    public static void Choose(Toggle chosen, params Toggle[] group)
    {
        foreach (Toggle toggle in group) { toggle.isOn = false; }
        chosen.isOn = true;
    }

    /// <summary>
    /// The physics of the player's car, as plain as the example needs: in a driving gear the
    /// throttle speeds it up, the brake slows it, the steering turns it.
    /// </summary>
    public static void DriveFrame(GameObject car)
    {
        CarController controller = car.GetComponent<CarController>();
        Drivetrain drivetrain = car.GetComponent<Drivetrain>();
        Frames();
        float direction = drivetrain.gear == 0 ? -1f : drivetrain.gear >= 2 ? 1f : 0f;
        Rigidbody body = car.GetComponent<Rigidbody>();
        float velocity = Vector3.Dot(body.velocity, car.transform.forward);
        velocity += direction * controller.throttle * 3f * FrameTime;
        float braking = controller.brake * 8f * FrameTime;
        velocity = Math.Abs(velocity) <= braking ? 0f : velocity - Math.Sign(velocity) * braking;
        car.transform.Rotate(new Vector3(0, controller.steering * 20f * velocity * FrameTime, 0));
        car.transform.position += car.transform.forward * velocity * FrameTime;
        body.velocity = car.transform.forward * velocity;
        drivetrain.velo = Math.Abs(velocity);
    }

    /// <summary>Another object's collider meets a trigger: the trigger's object gets the message.</summary>
    public static void Touch(GameObject trigger, GameObject other, string message = "OnTriggerEnter")
    {
        trigger.SendMessage(message, other.GetComponent<Collider>());
    }
}
