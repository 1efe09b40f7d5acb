/*
 * Switches the player between walking in first person and driving this car. EnterCar hides the
 * on-foot player and its canvas, parents the interior camera to the car, turns on the chase camera
 * aimed at this car, hands the mobile buttons to the car controller, shows the car canvas and
 * records the car as the scene's active car; ExitCar undoes these steps and places the player at
 * the exit point. CameraViewChange cycles between the chase view and the interior view, and the
 * three mirror cameras render only in the interior view. EnterCar, ExitCar and CameraViewChange
 * rely on references cached in Awake and Start, so they must not be called before this object's
 * Start has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using RCC = RCC_CarControllerV3;

public class EnterExitManager : MonoBehaviour
{
    private Axles axles;
    private CarDynamics carDynamics;
    private Drivetrain drivetrain;
    private MobileCarController mobileCarController;
    private SoundController soundController;
    private Transform interiorCameraTransform;
    private Transform actualPlayerExitPosition;
    private GameObject playerFps;
    private GameObject playerFpsCanvas;
    public GameObject interiorCamera;
    public GameObject carCanvas;
    private RCC_MobileButtonsEdited mobileButtonsInput;
    public GameObject rccCamera;
    private RCC_Camera cameraScript;
    private SceneManagerFreeDrive sceneManager;
    private GameObject middleMirrorCamera;
    private GameObject leftMirrorCamera;
    private GameObject rightMirrorCamera;
    private LessFrameManualRender middleMirrorManualRender;
    private LessFrameManualRender leftMirrorManualRender;
    private LessFrameManualRender rightMirrorManualRender;

    /// <summary>
    /// Index of the current view: 0 is the chase camera and 1 the interior camera with mirrors; it
    /// wraps back to 0 on reaching maxNumberOfCameraPositions.
    /// </summary>
    private int cameraPositionIndex = 0;
    private int maxNumberOfCameraPositions = 2;
    public GameController gameController;

    void Awake()
    {
        axles = GetComponent<Axles>();
        carDynamics = GetComponent<CarDynamics>();
        drivetrain = GetComponent<Drivetrain>();
        mobileCarController = GetComponent<MobileCarController>();
        soundController = GetComponent<SoundController>();

        // Cleared so the car ignores the touch controls until EnterCar assigns them.
        mobileCarController.mobileButtons = null;

        // Each mirror must be a direct child with exactly this name; if one is missing, Find
        // returns null and reading gameObject throws.
        middleMirrorCamera = transform.Find("MiddleMirrorCamera").gameObject;
        leftMirrorCamera = transform.Find("LeftMirrorCamera").gameObject;
        rightMirrorCamera = transform.Find("RightMirrorCamera").gameObject;

        middleMirrorManualRender = middleMirrorCamera.GetComponent<LessFrameManualRender>();
        leftMirrorManualRender = leftMirrorCamera.GetComponent<LessFrameManualRender>();
        rightMirrorManualRender = rightMirrorCamera.GetComponent<LessFrameManualRender>();

        gameController = FindObjectOfType<GameController>();
    }

    void Start()
    {
        // GameObject.Find only returns active objects, so these stay null if the player is
        // inactive when Start runs; EnterCar and ExitCar look them up again when null.
        playerFps = GameObject.Find("PlayerFPS");
        playerFpsCanvas = GameObject.Find("PlayerFPSCanvas");

        interiorCameraTransform = transform.Find("InteriorCameraPosition");

        mobileButtonsInput = carCanvas.GetComponent<RCC_MobileButtonsEdited>();

        cameraScript = rccCamera.GetComponent<RCC_Camera>();

        // The chase camera stays off until this car is entered.
        rccCamera.SetActive(false);

        sceneManager = FindObjectOfType<SceneManagerFreeDrive>();

        actualPlayerExitPosition = transform.Find("ActualPlayerExitPosition");

        // Mirror rendering stays off until the interior view is chosen.
        leftMirrorManualRender.enabled = false;
        rightMirrorManualRender.enabled = false;
        middleMirrorManualRender.enabled = false;
    }

    public void EnterCar()
    {
        if (playerFps == null) { playerFps = GameObject.Find("PlayerFPS"); }
        if (playerFpsCanvas == null) { playerFpsCanvas = GameObject.Find("PlayerFPSCanvas"); }

        playerFps.SetActive(false);
        playerFpsCanvas.SetActive(false);

        // The interior camera is snapped to the car's interior marker and then parented so it
        // moves with the car; it is left inactive because every entry starts in the chase view.
        interiorCamera.transform.SetPositionAndRotation(interiorCameraTransform.position, interiorCameraTransform.rotation);

        interiorCamera.transform.SetParent(gameObject.transform);

        interiorCamera.SetActive(false);

        rccCamera.SetActive(true);
        cameraScript.SetPlayerCar(gameObject);
        // Reset so that the first CameraViewChange after entering switches to the interior view.
        cameraPositionIndex = 0;

        mobileCarController.mobileButtons = mobileButtonsInput;

        carCanvas.SetActive(true);

        // Records this car as the scene manager's current car; ExitCar clears it again.
        sceneManager.currentActiveCar = gameObject;

        // Re-syncs the car canvas toggles with the stored steering method and the current quality
        // level, which may have changed while the canvas was hidden.
        gameController.SetCarCanvasSteeringToggles();
        gameController.SetCarCanvasQualityToggles();
    }

    public void ExitCar()
    {
        leftMirrorManualRender.enabled = false;
        rightMirrorManualRender.enabled = false;
        middleMirrorManualRender.enabled = false;

        interiorCamera.transform.SetParent(null);   // to enable it back when repositioned 
        interiorCamera.SetActive(false);

        rccCamera.SetActive(false);
        // The chase camera is both deactivated and left without a target; EnterCar sets the target
        // again through SetPlayerCar.
        cameraScript.playerCar = null;

        mobileCarController.mobileButtons = null;

        carCanvas.SetActive(false);

        sceneManager.currentActiveCar = null;

        if (playerFps == null) { playerFps = GameObject.Find("PlayerFPS"); }
        if (playerFpsCanvas == null) { playerFpsCanvas = GameObject.Find("PlayerFPSCanvas"); }

        // The player is moved to the exit marker before being activated, so it reappears beside
        // the car rather than where it was hidden.
        playerFps.transform.SetPositionAndRotation(actualPlayerExitPosition.position, actualPlayerExitPosition.rotation);

        playerFps.SetActive(true);
        playerFpsCanvas.SetActive(true);

        // Refreshes the first-person canvas toggles through the scene manager, matching what
        // EnterCar does for the car canvas.
        sceneManager.SetFirstPersonCanvasQualityToggles();
        sceneManager.SetFirstPersonCanvasSteeringToggles();
    }
    
    public void CameraViewChange()
    {
        // Worked cycle with two positions: 0 becomes 1 (interior view), and 1 becomes 2, which
        // equals maxNumberOfCameraPositions and wraps to 0 (chase view). Adding a view means
        // raising the maximum and adding a matching case.
        cameraPositionIndex++;

        if(cameraPositionIndex == maxNumberOfCameraPositions){ cameraPositionIndex = 0; }

        switch(cameraPositionIndex)
        {
            case 0:     // base camera
                {
                    leftMirrorManualRender.enabled = false;
                    rightMirrorManualRender.enabled = false;
                    middleMirrorManualRender.enabled = false;

                    interiorCamera.SetActive(false);
                    rccCamera.SetActive(true);
                }
                break;
            case 1:     // wide
                {
                    // The mirror cameras render only in this view; case 0, ExitCar and Start
                    // switch them off again.
                    leftMirrorManualRender.enabled = true;
                    rightMirrorManualRender.enabled = true;
                    middleMirrorManualRender.enabled = true;

                    interiorCamera.SetActive(true);
                    rccCamera.SetActive(false);
                }
                break;
        }
    }



	void Update ()
    {
	
	}
}
