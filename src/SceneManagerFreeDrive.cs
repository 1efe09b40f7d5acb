/*
 * Runs the free-drive scene: it wires the on-foot and in-car canvases, settings toggles and camera
 * lookups at startup, answers UI button events, and counts real time to show video ads on a
 * schedule. Awake caches the info text parts first. Start then finds canvas children by position,
 * syncs quality and steering toggles from saved settings, and opens in first person with the car
 * HUD hidden. Pause, resume and settings buttons only fire animator triggers, while car buttons
 * hand off to EnterExitManager or PlayerEnterCar. Update compares the stopwatch with adShowTime
 * each frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class SceneManagerFreeDrive : MonoBehaviour
{
    //Mirrors
    public RenderTexture leftMirrorTexture, rightMirrorTexture, middleMirrorTexture;
    public Material leftMirrorMaterial, rightMirrorMaterial, middleMirrorMaterial, blackMaterial;
    //Interactive Elements
    public GameObject currentActiveCar;
    public Transform[] playerExitPosition;
    public Transform actualPlayerExitPosition;
    public GameObject infoToPlayer;

    //Info To Player - Hud Part
    private Text infoToPlayerText;
    private Animator infoToPlayerAnimator;

    // Info To Player - From First Person Part
    public Text infoToPlayerFirstPerson;


    //Elements of a Scene
    public GameObject playerCar, playerFPS;


    private PlayerEnterCar playerEnterCar;

    public GameObject interiorCarCamera;
    public GameObject canvasCar, canvasFPS;

    private Camera playerFPSCamera;

    public LessFrameManualRender leftMirror, rightMirror, middleMirror;
    public GameObject TPSCamera;
    private RCC_Camera rccCamera;
    private int cameraPositionIndex = 0;
    //HUD UI
    private GameObject drivingDashboard;
    private Animator drivingDashboardAnimator;
    private GameObject onPauseMenu;
    private Animator onPauseMenuAnimator;
    //First Person UI
    private GameObject firstPersonUI;
    private Animator firstPersonUIAnimator;
    private GameObject firstPersonOnPauseMenu;
    private Animator firstPersonOnPauseMenuAnimator;
    public Toggle wheelSteeringToggleFromFirstPerson, arrowSteeringToggleFromFirstPerson, tiltSteeringToggleFromFirstPerson;
    public Toggle lowQualityToggleFromFirstPerson, normalQualityToggleFromFirstPerson, highQualityToggleFromFirstPerson;
    public RCC_MobileButtonsEdited mobileButtons;


    //Gear R, D, N
    public GearPRND gearPRND;

    public float rayLength = 0.8f;


    //Ad Show Times
    private int maxNumberOfCameraPositions = 2;
    private int firstAdShowTime = 60;
    private int deltaTimeForAd = 30;
    /// <summary>
    /// Next ad time in whole stopwatch seconds; it starts at 60 and grows by deltaTimeForAd after
    /// each ad, giving 60, 90, 120 and so on.
    /// </summary>
    private int adShowTime = 60;

    // Stopwatch
    private Stopwatch stopwatch;
    /// <summary>
    /// Public copy of the whole seconds elapsed, refreshed each frame in Update.
    /// </summary>
    public int elapsedTime;

    void Awake()
    {
        // Done in Awake so the info text and animator are cached before Start or Update reads
        // them.
        infoToPlayerText = infoToPlayer.GetComponent<Text>();
        infoToPlayerAnimator = infoToPlayer.GetComponent<Animator>();
        mobileButtons = FindObjectOfType<RCC_MobileButtonsEdited>();
    }

    // Use this for initialization
    void Start()
    {
        //Get reference to player's fps camera
        playerFPSCamera = playerFPS.GetComponentInChildren<Camera>();
        if(playerFPSCamera == null)
        {
            UnityEngine.Debug.Log("playerFPSCamera is not initialized!");
        }



        //Get Reference to RCC_Camera
        rccCamera = FindObjectOfType<RCC_Camera>();
        if(rccCamera == null)
        {
            UnityEngine.Debug.Log("rccCamera is null!");
        }

        //HUD Part
        //Driving Dashboard
        drivingDashboard = canvasCar.transform.GetChild(0).gameObject;
        if (drivingDashboard == null)
        {
            UnityEngine.Debug.Log("Unable to get reference to drivingDashboard");
        }
        // Each canvas is expected to hold its main panel at child 0 and its pause menu at child 1,
        // and canvasFPS a fade image at child 2; reordering the hierarchy changes which objects
        // these fields get.
        drivingDashboardAnimator = drivingDashboard.GetComponent<Animator>();
        //OnPause Menu
        onPauseMenu = canvasCar.transform.GetChild(1).gameObject;
        if(onPauseMenu == null)
        {
            UnityEngine.Debug.Log("Unable to get reference to onPauseMenu");
        }
        onPauseMenuAnimator = onPauseMenu.GetComponent<Animator>();

        //First Person Part
        //FPS UI
        firstPersonUI = canvasFPS.transform.GetChild(0).gameObject;
        firstPersonUIAnimator = firstPersonUI.GetComponent<Animator>();


        //FPS OnPause
        firstPersonOnPauseMenu = canvasFPS.transform.GetChild(1).gameObject;
        firstPersonOnPauseMenuAnimator = firstPersonOnPauseMenu.GetComponent<Animator>();

        int qualityLevel = QualitySettings.GetQualityLevel();

        //Player FPS Script reference
        playerEnterCar = playerFPS.GetComponent<PlayerEnterCar>();

        //Set Settings options
        StaticClasses.SetQualityToggles(QualitySettings.GetQualityLevel(), lowQualityToggleFromFirstPerson, normalQualityToggleFromFirstPerson, highQualityToggleFromFirstPerson);
        // PlayerPrefs.GetString returns a default for a missing key; if the stored value matches
        // none of the three steering names, SetSteeringWheelToggles leaves the toggles as they
        // are.
        StaticClasses.steeringMethod = PlayerPrefs.GetString(StaticClasses.STEERING_METHOD);
        StaticClasses.SetSteeringWheelToggles(StaticClasses.steeringMethod, wheelSteeringToggleFromFirstPerson, arrowSteeringToggleFromFirstPerson, tiltSteeringToggleFromFirstPerson);
        // Must follow SetQualityToggles: SetQuality reads the toggles back, saves the first one
        // that is on and applies that level, so a current level of 2 is re-saved and re-applied as
        // 2.
        SetQuality();

        //Set UI
        canvasCar.SetActive(false);
        // The scene opens on foot, with the first-person canvas shown and the car HUD hidden.
        canvasFPS.SetActive(true);

        //Set Player Car Spawn
        playerFPS.SetActive(true);


        //runs stopwatch for ads
        stopwatch = new Stopwatch();
        // Stopwatch measures real elapsed time, so the ad schedule keeps counting regardless of
        // Time.timeScale.
        stopwatch.Start();


        Analytics.CustomEvent("FreeDrive_start", new Dictionary<string, object>
        {
        });

    }

    // Update is called once per frame
    void Update()
    {
        // Whole seconds of play, however long the drive.
        int elapsedSeconds = (int)stopwatch.Elapsed.TotalSeconds;
        // The cast truncates, so 57.9 seconds counts as 57.
        elapsedTime = elapsedSeconds;

        // Every frame within the matching second rewrites the same text; with adShowTime 60 the
        // countdown appears at 57, 58 and 59 seconds.
        if ( elapsedSeconds == (adShowTime - 3))
        {
            var text = "Ad will be shown in 3 seconds";
            infoToPlayerText.text = text;
            infoToPlayerFirstPerson.text = text;
        }
        else if(elapsedSeconds == (adShowTime - 2))
        {
            var text = "Ad will be shown in 2 seconds";
            infoToPlayerText.text = text;
            infoToPlayerFirstPerson.text = text;
        }
        else if (elapsedSeconds == (adShowTime - 1))
        {
            var text = "Ad will be shown in 1 second";
            infoToPlayerText.text = text;
            infoToPlayerFirstPerson.text = text;
        }

        else if (elapsedSeconds == adShowTime)
        {
            GameController.ShowVideoAd();
            //Make the ad show times
            adShowTime += deltaTimeForAd;
            infoToPlayerText.text = "Enjoy Driving!";
            infoToPlayerFirstPerson.text = "Choose Car and Drive!";
        }


    }

    public void SetFirstPersonCanvasSteeringToggles()
    {
        StaticClasses.SetSteeringWheelToggles(StaticClasses.steeringMethod, wheelSteeringToggleFromFirstPerson, arrowSteeringToggleFromFirstPerson, tiltSteeringToggleFromFirstPerson);
    }

    public void SetFirstPersonCanvasQualityToggles()
    {
        StaticClasses.SetQualityToggles(QualitySettings.GetQualityLevel(), lowQualityToggleFromFirstPerson, normalQualityToggleFromFirstPerson, highQualityToggleFromFirstPerson);
    }

    /// <summary>
    /// currentActiveCar must hold an object with EnterExitManager before the camera or exit buttons
    /// are used.
    /// </summary>
    public void ChangeCamera()
    {

        currentActiveCar.GetComponent<EnterExitManager>().CameraViewChange();
    }

    public void CarExit()
    {
        currentActiveCar.GetComponent<EnterExitManager>().ExitCar();
    }

    public void CarEnter()
    {
        // Enters whichever car hittedObjectScript on PlayerEnterCar currently refers to; Start
        // must have run to set playerEnterCar.
        playerEnterCar.hittedObjectScript.EnterCar();
    }


    /**
        Methods for HUD UI
    */
    public void PauseButtonPressed()
    {
        // Pausing swaps panels purely through animator triggers; no time scale or game state is
        // changed here.
        drivingDashboardAnimator.SetTrigger("Off");
        onPauseMenuAnimator.SetTrigger("On");

    }

    /**
    Methods for FPS UI
    */
    public void PauseButtonPressedFromFirstPerson()
    {
        firstPersonUIAnimator.SetTrigger("Off");
        firstPersonOnPauseMenuAnimator.SetTrigger("On");
    }

    public void ResumeButtonPressed()
    {
        drivingDashboardAnimator.SetTrigger("On");
        onPauseMenuAnimator.SetTrigger("Off");
    }

    public void ResumeButtonPressedFromFirstPerson()
    {
        firstPersonOnPauseMenuAnimator.SetTrigger("Off");
        firstPersonUIAnimator.SetTrigger("On");
    }

    public void MainMenuButtonFromFirstPerson()
    {
        // The coroutine runs to its first wait at once, so the fade trigger below starts while the
        // three-second delay before loading build index 0 counts down.
        StartCoroutine(LoadNewScene(0));
        UnityEngine.GameObject image = canvasFPS.transform.GetChild(2).gameObject;
        image.GetComponent<Animator>().SetTrigger("Fade");

    }

    public void SettingsButtonPressed()
    {
        onPauseMenuAnimator.SetTrigger("SettingsOn");
    }

    public void BackFromSettings()
    {
        onPauseMenuAnimator.SetTrigger("SettingsOff");
    }

    public void SettingsButtonPressedFromFirstPerson()
    {
        firstPersonOnPauseMenuAnimator.SetTrigger("SettingsOn");
    }

    public void BackFromSettingsFromFirstPerson()
    {
        firstPersonOnPauseMenuAnimator.SetTrigger("SettingsOff");
    }

    public void RestartButtonPressed()
    {
        // Reloads build index 4 synchronously, unlike the delayed, faded load used for the main
        // menu.
        SceneManager.LoadScene(4);
    }


    //Set Settings
    public void SetQuality()
    {
        // Toggles are checked low, normal, high; the first one on wins, and if none is on nothing
        // is saved or changed.
        if(lowQualityToggleFromFirstPerson.isOn)
        {
            UnityEngine.Debug.Log("Setting Quality Low From First Person");
            PlayerPrefs.SetInt(StaticClasses.QUALITY_SETTINGS, StaticClasses.LOW_QUALITY);
            QualitySettings.SetQualityLevel(StaticClasses.LOW_QUALITY, true);
        }
        else if(normalQualityToggleFromFirstPerson.isOn)
        {
            
            PlayerPrefs.SetInt(StaticClasses.QUALITY_SETTINGS, StaticClasses.NORMAL_QUALITY);
            UnityEngine.Debug.Log("Setting Quality Normal From First Person");
            QualitySettings.SetQualityLevel(StaticClasses.NORMAL_QUALITY, true);
        }
        else if(highQualityToggleFromFirstPerson.isOn)
        {
            PlayerPrefs.SetInt(StaticClasses.QUALITY_SETTINGS, StaticClasses.HIGH_QUALITY);
            UnityEngine.Debug.Log("Setting Quality High From First Person");
            QualitySettings.SetQualityLevel(StaticClasses.HIGH_QUALITY, true);
        }
    }
 
    public void SetSteeringMethodFromFirstPerson()
    {
        // Passes the same names as StaticClasses.STEERING_WHEEL, STEERING_ARROW and STEERING_TILT;
        // the first toggle that is on wins.
        if (wheelSteeringToggleFromFirstPerson.isOn)
        {
            mobileButtons.SteeringMethodChanged("Wheel");
        }
        else if (arrowSteeringToggleFromFirstPerson.isOn)
        {
            mobileButtons.SteeringMethodChanged("Arrow");
        }
        else if (tiltSteeringToggleFromFirstPerson.isOn)
        {
            mobileButtons.SteeringMethodChanged("Gyro");
        }
    }

    IEnumerator LoadNewScene(int sceneIndex)
    {
        yield return new WaitForSeconds(3);
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneIndex);
        // Polls once per frame until the new scene has finished loading.
        while (!async.isDone)
        {
            yield return null;
        }

    }
}
