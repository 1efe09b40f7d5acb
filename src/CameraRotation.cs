/*
 * Rotates a camera when the user drags across a UI image on the same object. In the first Update,
 * the image's RectTransform is still unset, so the script adds BeginDrag, Drag and EndDrag
 * listeners to the image's EventTrigger. Those listeners only store normalized pointer positions
 * and flags. Each later Update reads these values to turn the camera.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CameraRotation : MonoBehaviour
{
    GameObject openAreaForCameraRotation;
    Image openAreaImage;

    public Camera camera;
    public float input;
    RectTransform openAreaRect;
    CanvasGroup openAreaCanvasGroup;

    Vector2 touchPrevPosition;
    Vector2 touchNewPosition;
    bool openAreaPressed;
    /// <summary>
    /// Pointer positions are divided by the longer screen side so drag speed doesn't depend on
    /// resolution; e.g. 540 px on a 1080 px screen gives 0.5. Read as each drag begins.
    /// </summary>
    float screenSize;
    public float speedOfRotation = 10.0f;
    bool isDrag;

    EventTrigger eventTrigger;

    void Awake() //initation of defaults
    {
        openAreaImage = GetComponent<Image>();
    }

    void Update()
    {
        // openAreaRect also serves as the run-once flag: after OpenAreaInit sets it, the listeners
        // are never added again.
        if (!openAreaRect && openAreaImage)
        {
            OpenAreaInit();
        }

        CameraControlling();

    }

    void OpenAreaInit()
    {
        openAreaForCameraRotation = openAreaImage.gameObject;
        openAreaRect = openAreaImage.rectTransform;
        openAreaCanvasGroup = openAreaImage.GetComponent<CanvasGroup>();
        OpenAreaEventsInit();
    }

    void OpenAreaEventsInit()
    {
        // The EventTrigger must already exist on the image's object, because GetComponent does not
        // add one.
        eventTrigger = openAreaForCameraRotation.GetComponent<EventTrigger>();

        //ON begin drag

        var entryPointerDown = new EventTrigger.TriggerEvent();

        entryPointerDown.AddListener((data) =>
        {
            PointerEventData pointerData = (PointerEventData)data;
            data.Use();

            openAreaPressed = true;
            screenSize = Mathf.Max(Screen.width, Screen.height);
            touchPrevPosition = pointerData.position / screenSize;
            // isDrag stays false until a Drag event sets touchNewPosition, so CameraControlling
            // never uses an old value left from the previous drag.
            isDrag = false;
        });

        eventTrigger.triggers.Add(new EventTrigger.Entry
        {
            callback = entryPointerDown,
            eventID = EventTriggerType.BeginDrag
        });

        //ON drag

        var entryDrag = new EventTrigger.TriggerEvent();

        entryDrag.AddListener((data) =>
        {
            PointerEventData pointerData = (PointerEventData)data;
            data.Use();

            touchNewPosition = pointerData.position / screenSize;
            isDrag = true;
        });

        eventTrigger.triggers.Add(new EventTrigger.Entry
        {
            callback = entryDrag,
            eventID = EventTriggerType.Drag
        });

        //ON end drag

        var entryPointerUp = new EventTrigger.TriggerEvent();

        entryPointerUp.AddListener((data) =>
        {
            openAreaPressed = false;
            isDrag = false;
        });

        eventTrigger.triggers.Add(new EventTrigger.Entry
        {
            callback = entryPointerUp,
            eventID = EventTriggerType.EndDrag
        });


    }

    void CameraControlling()
    {
        if (openAreaPressed && isDrag)
        {
            // The offset is measured from where the drag began, not from the last frame, and it is
            // added to the camera's current angles every frame. For example, a 0.1 rightward drag
            // at speed 10 adds 1 degree of yaw per frame while the drag is held.
            Vector2 newPos = touchNewPosition - touchPrevPosition;
            // The vertical drag is negated because a positive Euler x pitches the view down. Roll
            // is always set to zero.
            Quaternion rotation = Quaternion.Euler(
                new Vector3(
                   -(newPos.y) * speedOfRotation + camera.transform.rotation.eulerAngles.x,
                   (newPos.x) * speedOfRotation + camera.transform.rotation.eulerAngles.y,
                   0));

            camera.transform.rotation = rotation;
        }
    }
}
