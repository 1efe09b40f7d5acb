using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Controller for discrete values.
/// Such as gear up, gear down, NOS, etc.
/// </summary>
public class UIControllerDiscrete : MonoBehaviour, IPointerClickHandler
{
    //Input of button
    public bool isUp;
    /// <summary>
    /// Must be assigned, because every click calls it.
    /// </summary>
    public MobileCarController mobileCarController;

    /// <summary>
    /// Each click shifts exactly one gear, and isUp picks the direction.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (isUp)
        {
            mobileCarController.gearUp();
        }
        else
        {
            mobileCarController.gearDown();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
