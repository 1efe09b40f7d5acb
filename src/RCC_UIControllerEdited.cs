using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Controller for continuous values.
/// Such as steering wheel, acceleration pedal, brake pedal, etc.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/UI/Mobile/Button")]
public class RCC_UIControllerEdited : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    //Input value
    public float input = 0f;
    //Fall/Catch speed
    public float sensitivity = 5f;
    /// <summary>
    /// Input rises at sensitivity per second while pressed and falls at gravity per second, so
    /// sensitivity 2 reaches full input in 0.5 seconds.
    /// </summary>
    float gravity = 5f;
    //Pressed or not
    public bool pressing;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressing = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressing = false;
    }

    /// <summary>
    /// Sets the same flag as the pointer handlers.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
            pressing = true;
        else
            pressing = false;
    }

    void Update()
    {
        //This section is for rising and falling the input (because os onTouch bool input value)
        if (pressing)
        {
            //Rise input value
            input += Time.deltaTime * sensitivity;
        }
        else
        {
            //Fall input value
            input -= Time.deltaTime * gravity;
        }

        //Clamp input value
        if (input < 0f)
            input = 0f;
        // Input always stays within 0 to 1.
        if (input > 1f)
            input = 1f;
    }

    /// <summary>
    /// Zeroed so a button held while it was disabled does not stay applied.
    /// </summary>
    void OnDisable()
    {
        input = 0f;
        pressing = false;
    }

}
