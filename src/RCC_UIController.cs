/*
 * Turns a held UI button into an input from 0 to 1 that ramps up while pressed and falls back when
 * released, at rates read from RCC_Settings each physics step.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/UI/Mobile/Button")]
public class RCC_UIController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    internal float input = 0f;
    float sensitivity
    {
        get { return RCC_Settings.Instance.UIButtonSensitivity; }
    }

    float gravity
    {
        get { return RCC_Settings.Instance.UIButtonGravity; }
    }

    public bool pressing;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressing = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressing = false;
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
            pressing = true;
        else
            pressing = false;
    }

    /// <summary>
    /// The ramp runs per physics step, so it uses fixedDeltaTime; with sensitivity 5 and a 0.02
    /// step, input rises 0.1 per step and reaches 1 after 10 steps.
    /// </summary>
    void FixedUpdate()
    {
        if (pressing)
        {
            input += Time.fixedDeltaTime * sensitivity;
        }
        else
        {
            input -= Time.fixedDeltaTime * gravity;
        }

        if (input < 0f)
            input = 0f;
        if (input > 1f)
            input = 1f;
    }

    void OnDisable()
    {
        // Clearing both means a re-enabled button starts again from zero.
        input = 0f;
        pressing = false;
    }

}
