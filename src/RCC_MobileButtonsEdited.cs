using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The touch controls of the car canvas. Each frame the buttons, the steering control of the chosen
/// method and the P/R/N/D handle are read into the inputs that MobileCarController takes.
/// </summary>
public class RCC_MobileButtonsEdited : MonoBehaviour
{
    public RCC_UIControllerEdited gasButton;
    public RCC_UIControllerEdited brakeButton;
    public RCC_UIControllerEdited handbrakeButton;
    public RCC_UIControllerEdited leftButton;
    public RCC_UIControllerEdited rightButton;
    public Slider steeringWheel;    // -1 (left) to 1 (right)
    public Slider gearHandle;       // 0 P, 1 R, 2 N, 3 D

    public float gasInput;
    public float brakeInput;
    public float handbrakeInput;
    public float steeringWheelInput;
    public float gearInput;
    public float clutchInput;
    public bool gearUpInput;
    public bool gearDownInput;
    // Set by MobileCarController by speed.
    public float gyroFactor = 1f;

    void Start()
    {
        ShowSteeringControls(StaticClasses.steeringMethod);
    }

    void Update()
    {
        gasInput = gasButton.input;
        brakeInput = brakeButton.input;
        handbrakeInput = handbrakeButton.input;
        gearInput = gearHandle.value;

        switch (StaticClasses.steeringMethod)
        {
            case "Wheel":
                steeringWheelInput = steeringWheel.value;
                break;
            case "Arrow":
                steeringWheelInput = rightButton.input - leftButton.input;
                break;
            case "Gyro":
                steeringWheelInput = Mathf.Clamp(Input.acceleration.x * gyroFactor, -1f, 1f);
                break;
        }
    }

    /// <summary>
    /// Stores the method for this and later scenes and shows only its controls; tilt has none.
    /// </summary>
    public void SteeringMethodChanged(string method)
    {
        StaticClasses.steeringMethod = method;
        PlayerPrefs.SetString(StaticClasses.STEERING_METHOD, method);
        ShowSteeringControls(method);
    }

    void ShowSteeringControls(string method)
    {
        steeringWheel.gameObject.SetActive(method == StaticClasses.STEERING_WHEEL);
        leftButton.gameObject.SetActive(method == StaticClasses.STEERING_ARROW);
        rightButton.gameObject.SetActive(method == StaticClasses.STEERING_ARROW);
    }
}
