/*
 * Gives CarController inert input: pedals, clutch and steering stay at zero, the engine is not
 * started, and the target is the current gear, so no shift is requested.
 */
using UnityEngine;

public class DummyCarController : CarController
{
    protected override void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear)
    {
        throttleInput = 0;
        brakeInput = 0;
        steerInput = 0;
        handbrakeInput = 0;
        clutchInput = 0;
        startEngineInput = false;
        targetGear = drivetrain.gear;
    }
}
