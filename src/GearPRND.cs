/*
 * Gear selector slider that can only be moved while either brake button is held. A press without
 * the brake shows a warning, plays prompt animations and restores the original text after five
 * seconds. While the slider is pressed, camera zoom is kept off and its earlier state is restored
 * on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GearPRND : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public string originalText = "Let's park this Car!";

    public float value; 
    public GameObject infoToPlayer;
    private Text infoToPlayerText;
    private Animator infoToPlayerAnimator;

    public int ffff;
    public RCC_UIControllerEdited brake;
    public RCC_UIControllerEdited brake1;
    public Slider gear;
    private bool isBrakePressed;

    public CameraZoom cameraZoom;

    private bool isDisabledBefore;
    private bool pressing;
    public Animator drivingDashboardAnimator;

    void Awake()
    {
        gear = GetComponent<Slider>();
        infoToPlayerText = infoToPlayer.GetComponent<Text>();
        infoToPlayerAnimator = infoToPlayer.GetComponent<Animator>();
    }

    void Update()
    {
        value = gear.value;

        // The slider is made interactable only while at least one brake control reports pressing.
        isBrakePressed = brake.pressing || brake1.pressing;

        if (isBrakePressed == false)
        {
            gear.interactable = false;
        }
        else
        {
            gear.interactable = true;
        }

    }

    void LateUpdate()
    {
        // Runs after Update each frame, so camera zoom stays off for as long as the press lasts
        // even if another component enables it during the frame.
        if(pressing == true)
        {
            cameraZoom.enabled = false;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Remembers whether zoom was already off so that the release does not turn it on wrongly.
        isDisabledBefore = !cameraZoom.enabled;

        cameraZoom.enabled = false;

        if (isBrakePressed == false)
        {
            // Cancels any pending ChangeTextBack, so each new press restarts the five-second
            // countdown.
            CancelInvoke();
            infoToPlayerText.text = "Brake must be pressed and held!";
            infoToPlayerAnimator.SetTrigger("Animate");
            drivingDashboardAnimator.SetTrigger("Prompt");
            Invoke("ChangeTextBack", 5.0f);
        }

        pressing = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressing = false;
        cameraZoom.enabled = !isDisabledBefore;
        // Update sets interactable again on the next frame from the brake state.
        gear.interactable = true;
    }

    void ChangeTextBack()
    {
        infoToPlayerText.text = originalText;
    }
}
