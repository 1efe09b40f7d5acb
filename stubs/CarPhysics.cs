// Stand-in for the car-physics library that the game's car controllers are built on
// (CarController, Drivetrain, Axles, CarDynamics, SoundController). No physics: each physics step
// the controller asks its GetInput, shifts the drivetrain to the gear asked for and keeps the
// inputs where the host can read them; the host sets the speed (Drivetrain.velo).
using UnityEngine;

public abstract class CarController : MonoBehaviour
{
    protected Drivetrain drivetrain;
    protected Axles axles;

    /// <summary>The inputs of the last physics step.</summary>
    public float throttle, brake, steering, handbrake, clutch;

    void Awake()
    {
        drivetrain = GetComponent<Drivetrain>();
        axles = GetComponent<Axles>();
    }

    void FixedUpdate()
    {
        GetInput(out throttle, out brake, out steering, out handbrake, out clutch, out bool startEngine, out int targetGear);
        drivetrain.gear = targetGear;
    }

    protected abstract void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear);
}

public class Drivetrain : MonoBehaviour
{
    public enum Transmissions { RWD, FWD, AWD }

    /// <summary>0 is reverse, 1 neutral, 2 and up the forward gears.</summary>
    public int gear = 1;
    /// <summary>Speed in metres per second.</summary>
    public float velo;
    public Transmissions transmission = Transmissions.RWD;
    public bool autoClutch;
    public bool automatic;
}

public class Axle
{
    public float brakeFrictionTorque;
}

public class Axles : MonoBehaviour
{
    public Axle frontAxle = new Axle();
    public Axle rearAxle = new Axle();
}

public class CarDynamics : MonoBehaviour
{
}

public class SoundController : MonoBehaviour
{
}
