/*
 * Runs one parking attempt in a scene. Awake turns on the level picked from StaticClasses. Start
 * wires up scene objects, recolours traffic cars and calls FirstSceneStart, which shows the car on
 * the goal from a free scene camera. sceneStart then puts the car at its start pose, switches to
 * the interior camera and starts a stopwatch that Update counts down on screen. The attempt ends
 * through Submit ("OnTime", or "OutOfTime" from Update), which grades the pose, saves the best
 * grade and time in PlayerPrefs and loops a replay of the perfect position, or through
 * CarIsDamaged, which fails it outright.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class TheSceneManagerScript : MonoBehaviour
{

    public delegate void OnEnterCar();
    /// <summary>
    /// Static, so subscribers attach without a reference to this instance; raised first thing in
    /// CarEnter.
    /// </summary>
    public static event OnEnterCar CarEntered;

    public delegate void OnExitCar();
    /// <summary>
    /// Raised first thing in CarExit, even when the exit is then refused for lack of space.
    /// </summary>
    public static event OnExitCar CarExited;

    public delegate void OnSceneStart();
    /// <summary>
    /// Raised near the end of sceneStart, after UI, traffic and damage state are reset but before
    /// the car is moved to carStartPosition.
    /// </summary>
    public static event OnSceneStart SceneStarted;

    /// <summary>
    /// Counts scene starts and wraps back to 0 at showEachNAttempts; sceneStart shows a video ad
    /// when it is one below that count.
    /// </summary>
    public int adIterator;
    public RCC_MobileButtonsEdited mobileButtons;

    public TrafficManagerScript trafficManager;

    public GameController gameController;

    public Transform topViewCameraPosition;
    public Transform initialSceneView;
    public LookAtCamera parkHereTextLookAt;

    public GameObject parkHereSign;
    public GameObject infoToPlayer;
    private Text infoToPlayerText;
    private Animator infoToPlayerAnimator;
    public GearPRND gearPRND;

    public Text additionalInfoAboutEnd;
    public Text timeText;

    public Text timeTextFPS;

    /// <summary>
    /// Overwritten from StaticClasses.LevelNumberAbs in Start and Submit, and used to build the
    /// analytics event names and PlayerPrefs keys.
    /// </summary>
    public int levelOfScene;
    public GameObject playerCar;
    public GameObject playerFPS;
    public Collider playerCarCollider;


    public GameObject canvasCar;
    private Canvas canvasCarCanvas;
    public GameObject canvasFPS;
    private Canvas canvasFPSCanvas;

    public GameObject sceneCamera;
    private Camera sceneCameraComponent;
    private AudioListener sceneCameraAudioListener;
    public GameObject attemptCompleteCanvas;
    public GameObject interiorCarCamera;
    private Camera playerFPSCamera;

    public Transform carStartPosition;
    public Transform parkingZoneCenter;
    /// <summary>
    /// In CarExit, each point casts a ray along its own negative right axis, and any hit blocks the
    /// exit; element 0 also gives the walking player its rotation.
    /// </summary>
    public Transform[] playerExitPosition;
    public Transform actualPlayerExitPosition;

    string grade;
    int gradeInt;
    public Text textABCDF;
    public Text textPassOrFail;
    public Text textTimeValue;

    public MobileCarController mobileCarController;
    public RCC_UIControllerEdited brakeButton;
    public Drivetrain drivetrain;
    public LessFrameManualRender leftMirror;
    public LessFrameManualRender rightMirror;
    public LessFrameManualRender middleMirror;

    private GameObject cameraCar;

    private Animator attemptInfo;
    /// <summary>
    /// Started by sceneStart, stopped and restarted by the pause and resume handlers, and reset by
    /// Submit and CarIsDamaged; Update only counts down while it runs.
    /// </summary>
    Stopwatch stopwatch;

    GameObject levelSpecificHolder;
    LevelParent activeLevelParentScript;
    /// <summary>
    /// With the default 3, sceneStart shows an ad on every third start.
    /// </summary>
    public int showEachNAttempts = 3;
    public GameObject[] levels;

    public float rayLength = 0.8f;

    public GameObject parkingCylinder;
    private ParkingCylinderRemoveAppear parkingCylinderScript;

    /// <summary>
    /// Update submits "OutOfTime" once elapsed whole seconds exceed this, and Submit and
    /// CarIsDamaged clamp the shown time to it.
    /// </summary>
    public int timeToCompleteInSeconds = 120; //2 minutes
    private GameObject drivingDashboard;
    private Animator drivingDashboardAnimator;
    private GameObject onPauseMenu;
    private Animator onPauseMenuAnimator;

    public Animator firstPersonUIAnimator;
    public Animator firstPersonOnPauseMenuAnimator;

    public Toggle wheelSteeringToggleFromFirstPerson;
    public Toggle arrowSteeringToggleFromFirstPerson;
    public Toggle tiltSteeringToggleFromFirstPerson;
    public Toggle lowQualityToggleFromFirstPerson;
    public Toggle normalQualityToggleFromFirstPerson;
    public Toggle highQualityToggleFromFirstPerson;

    private Animator submitButtonAnimator;

    public Transform animationCharactersParent;
    private NavMeshMover[] animationCharacters;

    /// <summary>
    /// Read through CharactersToReset; sceneStart calls Reset on each entry as a NavMeshMover and
    /// then clears the list.
    /// </summary>
    private ArrayList charactersToReset;
    public ArrayList CharactersToReset
    {
        get { return charactersToReset; }
    }

    public GameObject[] trafficCars;
    /// <summary>
    /// Cleared by the first sceneStart, so only later starts tell the attempt info panel to hide.
    /// </summary>
    public bool isFirstSceneStart = true;
    /// <summary>
    /// Holds the pose where the car stopped for ShowPerfectPosition; made once and reused by later
    /// replays.
    /// </summary>
    GameObject parkedSnapshot;

    void Awake()
    {
        // Publishes this instance through StaticClasses so other scripts can reach it.
        StaticClasses.theSceneManagerScript = this;

        // Every level object is turned off first, so exactly one stays active after the next
        // lines.
        foreach (GameObject level in levels)
        {
            level.SetActive(false);
        }


        // The level index comes from the remainder, less one. For example, LevelScene 7 with 5
        // levels per scene gives remainder 2 and activates levels[1].
        int relativeLevelNumber = StaticClasses.LevelScene % StaticClasses.NumberOfLevelsPerScene;
        levels[relativeLevelNumber - 1].SetActive(true);


        // Submit later asks this script to grade the car pose against the parking zone.
        activeLevelParentScript = levels[relativeLevelNumber - 1].GetComponent<LevelParent>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // First Thing is loading custom materials for traffic cars
        if (StaticClasses.trafficCarMaterials != null)
        {
            // Remembers which material indices are taken, so the traffic cars get distinct colours
            // while there are enough materials.
            ArrayList addedIndices = new ArrayList();
            foreach (GameObject trafficCar in trafficCars)
            {
                // The upper bound of the int overload of Random.Range is exclusive, so every
                // material can be picked.
                int randomMaterialIndex = Random.Range(0, StaticClasses.trafficCarMaterials.Length);
                // Each traffic car draws a material not yet taken; once every material is taken,
                // any may be drawn again.
                while (addedIndices.Contains(randomMaterialIndex) && addedIndices.Count < StaticClasses.trafficCarMaterials.Length)
                {
                    randomMaterialIndex = Random.Range(0, StaticClasses.trafficCarMaterials.Length);
                }
                addedIndices.Add(randomMaterialIndex);
                MeshRenderer renderer = trafficCar.GetComponent<MeshRenderer>();
                // Only the two colour properties are copied from the chosen material;
                // renderer.material gives this renderer its own material instance, so changing it
                // does not recolour other cars.
                renderer.material.SetColor("_Color", StaticClasses.trafficCarMaterials[randomMaterialIndex].GetColor("_Color"));
                renderer.material.SetColor("_ReflectColor", StaticClasses.trafficCarMaterials[randomMaterialIndex].GetColor("_ReflectColor"));
            }
        }

        // These lookups by type and name replace any values set in the inspector, so the scene
        // must contain objects with these exact names.
        gameController = FindObjectOfType<GameController>();
        infoToPlayer = GameObject.Find("InfoToPlayer");
        gearPRND = FindObjectOfType<GearPRND>();
        canvasCar = GameObject.Find("RCCCanvas");
        drivingDashboard = GameObject.Find("DrivingDashboard");
        drivingDashboardAnimator = drivingDashboard.GetComponent<Animator>();
        onPauseMenu = GameObject.Find("OnPauseMenu");
        onPauseMenuAnimator = onPauseMenu.GetComponent<Animator>();
        sceneCameraAudioListener = sceneCamera.GetComponent<AudioListener>();
        parkingCylinder = GameObject.Find("ParkingCylinder");
        parkingCylinderScript = parkingCylinder.GetComponent<ParkingCylinderRemoveAppear>();


        int levelNumber = StaticClasses.LevelScene;
        // A holder named, for example, "Level4" is expected to have the parking zone, the preview
        // view and the sign as children 0, 1 and 2; without it, the inspector values stay in use.
        levelSpecificHolder = GameObject.Find("Level" + levelNumber);
        if (levelSpecificHolder != null)
        {
            parkingZoneCenter = levelSpecificHolder.transform.GetChild(0);
            // The visible parking cylinder is moved onto the goal pose that grading and the replay
            // both use.
            parkingCylinder.transform.SetPositionAndRotation(parkingZoneCenter.position, parkingZoneCenter.rotation);

            initialSceneView = levelSpecificHolder.transform.GetChild(1);
            RectTransform signRectTransform = levelSpecificHolder.transform.GetChild(2).GetComponent<RectTransform>();
            // The sign's RectTransform only supplies a world position for parkHereSign.
            parkHereSign.transform.position = signRectTransform.transform.position;
        }




        stopwatch = new Stopwatch();

        canvasCarCanvas = canvasCar.GetComponent<Canvas>();
        canvasFPSCanvas = canvasFPS.GetComponent<Canvas>();

        infoToPlayerText = infoToPlayer.GetComponent<Text>();
        infoToPlayerAnimator = infoToPlayer.GetComponent<Animator>();
        cameraCar = playerCar.transform.Find("InteriorCamera").gameObject;

        attemptInfo = attemptCompleteCanvas.GetComponentInChildren<Animator>();
        playerFPSCamera = playerFPS.GetComponentInChildren<Camera>();

        sceneCameraComponent = sceneCamera.GetComponent<Camera>();

        // Brings the first-person settings toggles in line with the current quality level and
        // steering method.
        int quality = QualitySettings.GetQualityLevel();
        StaticClasses.SetQualityToggles(quality, lowQualityToggleFromFirstPerson, normalQualityToggleFromFirstPerson, highQualityToggleFromFirstPerson);
        StaticClasses.SetSteeringWheelToggles(StaticClasses.steeringMethod, wheelSteeringToggleFromFirstPerson, arrowSteeringToggleFromFirstPerson, tiltSteeringToggleFromFirstPerson);

        GameObject submitButton = GameObject.Find("SubmitButton");
        // The submit button may not exist yet; Update looks it up again when it first needs to
        // animate it.
        if (submitButton != null)
        {
            submitButtonAnimator = submitButton.GetComponent<Animator>();
        }

        // One slot for each child of animationCharactersParent; a slot stays null if that child
        // has no NavMeshMover.
        animationCharacters = new NavMeshMover[animationCharactersParent.childCount];
        for (int i = 0; i < animationCharacters.Length; i++)
        {
            animationCharacters[i] = animationCharactersParent.GetChild(i).gameObject.GetComponent<NavMeshMover>();
        }

        charactersToReset = new ArrayList();
        // Must run after the lookups above, because it uses the canvases, parkingZoneCenter and
        // initialSceneView.
        FirstSceneStart();

        // Analytics
        levelOfScene = StaticClasses.LevelNumberAbs;
        string eventName = "Level" + levelOfScene + "_start";
        // Sends an event with no parameters, named for example "Level4_start".
        Analytics.CustomEvent(eventName, new Dictionary<string, object>
        {

        });
    }

    // Update is called once per frame
    void Update()
    {
        // Whole seconds from the minute and second parts of the elapsed time; for example, 1:35.8
        // gives 95.
        int duration = stopwatch.Elapsed.Minutes * 60 + stopwatch.Elapsed.Seconds;
        if (stopwatch.IsRunning)
        {
            // Submit resets the stopwatch, so the out-of-time submit fires once, and the time shown
            // stays at its last value.
            if (duration > timeToCompleteInSeconds)
            {
                Submit("OutOfTime");
                return;
            }
            int remaining = timeToCompleteInSeconds - duration;
            // duration only counts whole seconds, so this holds on every frame of the second where
            // 60 or 30 remain, and the triggers are set on each of those frames.
            if (remaining == 60 || remaining == 30)
            {
                if (submitButtonAnimator != null && firstPersonUIAnimator != null)
                {
                    submitButtonAnimator.SetTrigger("Animate");
                    firstPersonUIAnimator.SetTrigger("SubmitButtonAnimate");
                }
                else
                {
                    // Fallback lookup of the submit button; the first-person trigger is set
                    // whether or not the button is found.
                    GameObject submitButton = GameObject.Find("SubmitButton");
                    if (submitButton != null)
                    {
                        submitButtonAnimator = submitButton.GetComponent<Animator>();
                        submitButtonAnimator.SetTrigger("Animate");
                    }
                    firstPersonUIAnimator.SetTrigger("SubmitButtonAnimate");
                }
            }

            // For example, 95 seconds remaining shows "01:35" and 65 shows "01:05"; the fixed
            // leading "0" fits single-digit minutes, and the default limit of 120 starts at
            // "02:00".
            int remainingMin = remaining / 60;
            int remainingSec = remaining % 60;
            if (remainingSec < 10)
            {
                timeText.text = "0" + remainingMin + ":0" + remainingSec;
                timeTextFPS.text = "0" + remainingMin + ":0" + remainingSec; ;
            }
            else
            {
                timeText.text = "0" + remainingMin + ":" + remainingSec;
                timeTextFPS.text = "0" + remainingMin + ":" + remainingSec;
            }
        }
    }


    public void CarExit()
    {
        if (CarExited != null)
        {
            CarExited();
        }
        // The walking player appears only if no exit ray hits anything within rayLength.
        foreach (Transform exitPosition in playerExitPosition)
        {
            Vector3 direction = exitPosition.right * -1;
            if (Physics.Raycast(exitPosition.position, direction, rayLength, 9))
            {
                // Pending invokes on both scripts are cancelled, so an earlier ChangeTextBack
                // cannot cut this warning short; the default text returns 5 seconds later.
                gearPRND.CancelInvoke();
                CancelInvoke();
                infoToPlayerText.text = "Not Enough Space to Exit!";
                infoToPlayerAnimator.SetTrigger("Animate");
                Invoke("ChangeTextBack", 5);
                return;
            }
        }

        // Position comes from actualPlayerExitPosition, but rotation comes from the first exit
        // point.
        playerFPS.transform.position = actualPlayerExitPosition.position;
        playerFPS.transform.rotation = playerExitPosition[0].transform.rotation;
        playerFPS.SetActive(true);
        interiorCarCamera.SetActive(false);
        canvasCar.SetActive(false);
        canvasFPS.SetActive(true);
        playerFPSCamera.enabled = true;
        leftMirror.enabled = false;
        rightMirror.enabled = false;
        middleMirror.enabled = false;

        // Refreshes the first-person toggles, since settings may have changed while driving.
        StaticClasses.SetSteeringWheelToggles(StaticClasses.steeringMethod, wheelSteeringToggleFromFirstPerson, arrowSteeringToggleFromFirstPerson, tiltSteeringToggleFromFirstPerson);
        StaticClasses.SetQualityToggles(QualitySettings.GetQualityLevel(),
                                        lowQualityToggleFromFirstPerson,
                                        normalQualityToggleFromFirstPerson,
                                        highQualityToggleFromFirstPerson);

    }

    /// <summary>
    /// Switches back to driving: interior camera, car canvas and mirrors on, walking player off;
    /// unlike CarExit, there is no space check.
    /// </summary>
    public void CarEnter()
    {
        if (CarEntered != null)
        {
            CarEntered();
        }

        interiorCarCamera.SetActive(true);
        canvasCar.SetActive(true);
        canvasFPS.SetActive(false);
        playerFPSCamera.enabled = false;
        playerFPS.SetActive(false);
        leftMirror.enabled = true;
        rightMirror.enabled = true;
        middleMirror.enabled = true;

        // Keeps the car canvas toggles in step with settings that may have changed on foot.
        gameController.SetCarCanvasQualityToggles();
        gameController.SetCarCanvasSteeringToggles();
    }


    /// <summary>
    /// Default prompt; it is scheduled 5 seconds after warnings and set directly by sceneStart and
    /// BorderExited.
    /// </summary>
    void ChangeTextBack()
    {
        infoToPlayerText.text = "Let's park this Car!";
    }

    /// <summary>
    /// Any message string still grades the attempt and saves it; only "OnTime" and "OutOfTime" also
    /// set the end-of-attempt text.
    /// </summary>
    public void Submit(string message)
    {
        float gearValue = mobileButtons.gearInput;

        // A player submit with any positive gear input is refused, and the attempt and the
        // stopwatch keep going.
        if (message.Equals("OnTime") && gearValue > 0)
        {
            gearPRND.CancelInvoke();
            CancelInvoke();
            infoToPlayerText.text = "Gear must be set to P!";
            infoToPlayerAnimator.SetTrigger("Animate");
            drivingDashboardAnimator.SetTrigger("SubmitPrompt");
            Invoke("ChangeTextBack", 5);
            return;
        }

        // Traffic is optional in a scene; if there is any, it is stopped for the result view.
        if (trafficManager != null)
        {
            trafficManager.DisableCars();
        }


        // The scene camera's listener takes over audio, because the interior camera is switched
        // off below.
        sceneCameraAudioListener.enabled = true;

        // The time is clamped to the limit. Because Update fires "OutOfTime" at 121 whole seconds,
        // a timeout shows "02:00" with the default limit.
        int elapsedSeconds = stopwatch.Elapsed.Minutes * 60 + stopwatch.Elapsed.Seconds;
        if (elapsedSeconds > timeToCompleteInSeconds)
        {
            elapsedSeconds = timeToCompleteInSeconds;
        }
        int minute = elapsedSeconds / 60;
        int second = elapsedSeconds % 60;
        if (second < 10)
        {
            textTimeValue.text = "0" + minute + ":0" + second;
        }
        else
        {
            textTimeValue.text = "0" + minute + ":" + second;
        }

        // Reset stops and zeroes the stopwatch, so Update stops counting down and cannot submit a
        // second time.
        stopwatch.Reset();
        Transform playerCarTransform = playerCar.transform;
        Vector3 newParentPositionCar = parkingZoneCenter.InverseTransformVector(playerCarTransform.position);
        Vector3 newParentPositionGoal = parkingZoneCenter.InverseTransformVector(parkingZoneCenter.position);
        Vector3 localRotatedPosition = playerCarTransform.TransformPoint(playerCarTransform.position);
        Vector3 newParentOnObject = playerCarTransform.TransformPoint(parkingZoneCenter.position);


        int levelGrade = activeLevelParentScript.CalculateGrade(playerCar.transform, parkingZoneCenter.transform);
        string grade = GameController.IntegerToGrade(levelGrade);
        // A timeout with the car still in gear drops the grade one step, for example 3 to 2, and a
        // grade of 0 stays at 0.
        if (message.Equals("OutOfTime") && gearValue > 0)
        {
            if (levelGrade != 0)
            {
                levelGrade--;
            }
            grade = GameController.IntegerToGrade(levelGrade);
        }

        // Grade 0 is the only failing grade.
        if (levelGrade == 0)
        {
            textPassOrFail.text = "FAIL";
            textPassOrFail.color = Color.red;
        }
        else
        {
            textPassOrFail.text = "PASS";
            textPassOrFail.color = Color.green;
        }

        textABCDF.text = grade;
        canvasCar.SetActive(true);
        // The car canvas object stays active, but its Canvas component is disabled, so it draws
        // nothing during the result view.
        canvasCarCanvas.enabled = false;
        canvasFPS.SetActive(false);
        leftMirror.enabled = false;
        rightMirror.enabled = false;
        middleMirror.enabled = false;


        // Holding the brake keeps the car from rolling while the result is shown.
        mobileButtons.brakeButton.pressing = true;

        sceneCamera.SetActive(true);
        interiorCarCamera.SetActive(false);

        if (message.Equals("OnTime"))
        {
            additionalInfoAboutEnd.text = "Showing\nPerfect Parking\nPosition!";
            attemptInfo.SetTrigger("ShowInfo");

        }
        else if (message.Equals("OutOfTime"))
        {
            additionalInfoAboutEnd.text = "Time is Up!\nShowing\nPerfect Parking\nPosition!";
            attemptInfo.SetTrigger("ShowInfo");
        }

        mobileButtons.brakeButton.pressing = true;
        mobileButtons.gearHandle.value = 0;

        /////////Player Prefs!!!
        levelOfScene = StaticClasses.LevelNumberAbs;

        // The best grade is stored under, for example, "Level4" and its time under "Level4Time".
        string levelKey = "Level" + levelOfScene;

        if (PlayerPrefs.HasKey(levelKey))
        {
            string previousLevelScore = PlayerPrefs.GetString(levelKey);
            int pastGradeInt = GameController.GradeToInteger(previousLevelScore);
            int newGradeInt = GameController.GradeToInteger(grade);

            // A better grade replaces both the grade and the time, even if the new time is slower.
            if (newGradeInt > pastGradeInt)
            {
                PlayerPrefs.SetString(levelKey, grade);
                PlayerPrefs.SetString(levelKey + "Time", textTimeValue.text);
            }
            else if (newGradeInt == pastGradeInt)
            {
                // On an equal grade, only a faster time is kept. The saved "MM:SS" string is
                // parsed back, so "01:35" gives 95, and an elapsed 80 would overwrite it.
                string levelKeyTime = PlayerPrefs.GetString(levelKey + "Time");
                int savedMin = int.Parse(levelKeyTime.Substring(0, 2));
                int savedSec = int.Parse(levelKeyTime.Substring(3, 2));
                int savedTime = savedMin * 60 + savedSec;
                if (elapsedSeconds < savedTime)
                {
                    PlayerPrefs.SetString(levelKey + "Time", textTimeValue.text);
                }
            }
        }
        else
        {
            PlayerPrefs.SetString(levelKey, grade);
            PlayerPrefs.SetString(levelKey + "Time", textTimeValue.text);
        }

        // Started by name so that sceneStart and FirstSceneStart can stop it with StopCoroutine by
        // the same name.
        StartCoroutine("ShowPerfectPosition");
        parkingCylinderScript.setSceneStarted(false);

        // Analytics
        string eventName = levelKey + "_completion";
        // Sends an event named, for example, "Level4_completion", with the final grade and the
        // clamped elapsed seconds.
        Analytics.CustomEvent(eventName, new Dictionary<string, object>
        {
            { StaticClasses.ANALYTICS_GRADE, grade},
            { StaticClasses.ANALYTICS_TIME, elapsedSeconds}
        });
    }

    /// <summary>
    /// Replays, without end, the car sliding from where it stopped onto the goal and then turning
    /// to the goal rotation, until a StopCoroutine by name ends it.
    /// </summary>
    IEnumerator ShowPerfectPosition()
    {
        // The snapshot of where the car stopped is taken on one scene object, made on the first
        // call and used again by the next.
        if (parkedSnapshot == null)
        {
            parkedSnapshot = new GameObject();
        }
        Transform parkedPosition = parkedSnapshot.transform;
        parkedPosition.position = playerCar.transform.position;
        parkedPosition.rotation = playerCar.transform.rotation;

        // Speeds are set so each leg takes about one second. For example, 3 units off gives 3
        // units per second, and 45 degrees off gives 45 degrees per second.
        float distance = Vector3.Distance(parkedPosition.position, parkingZoneCenter.position);
        float time = 1;
        float speed = distance / time;


        float angleDiff = Quaternion.Angle(parkedPosition.rotation, parkingZoneCenter.rotation);
        float timeRotate = 1;
        float angularSpeed = angleDiff / timeRotate;

        yield return new WaitForSeconds(1);

        // After a one-second pause the car's collider is disabled, so the replayed car passes
        // through obstacles.
        playerCarCollider.enabled = false;

        while (true)
        {
            // Each loop starts by snapping the car back to where it stopped.
            playerCar.transform.position = parkedPosition.position;
            playerCar.transform.rotation = parkedPosition.rotation;

            float smoothingFactor = 5;

            // Movement finishes within 0.01 units and rotation within 0.5 degrees; then there is a
            // one-second hold before the next loop.
            while (Vector3.Distance(parkingZoneCenter.position, playerCar.transform.position) > 0.01f)
            {
                playerCar.transform.position = Vector3.MoveTowards(playerCar.transform.position,
                                                                    parkingZoneCenter.position,
                                                                    speed * Time.deltaTime);
                yield return null;
            }
            while (Quaternion.Angle(playerCar.transform.rotation, parkingZoneCenter.transform.rotation) > 0.5)
            {
                playerCar.transform.rotation = Quaternion.RotateTowards(playerCar.transform.rotation,
                                                                        parkingZoneCenter.rotation,
                                                                        Time.deltaTime * angularSpeed);
                yield return null;
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Ends the attempt as a fail with grade "F". Unlike Submit, it saves nothing to PlayerPrefs,
    /// sends no analytics, leaves traffic running and starts no replay.
    /// </summary>
    public void CarIsDamaged()
    {
        sceneCameraAudioListener.enabled = true;

        canvasCar.SetActive(true);
        canvasCarCanvas.enabled = false;
        // Same clamping and "MM:SS" formatting as in Submit.
        int elapsedSeconds = stopwatch.Elapsed.Minutes * 60 + stopwatch.Elapsed.Seconds;
        if (elapsedSeconds > timeToCompleteInSeconds)
        {
            elapsedSeconds = timeToCompleteInSeconds;
        }
        int minute = elapsedSeconds / 60;
        int second = elapsedSeconds % 60;
        if (second < 10)
        {
            textTimeValue.text = "0" + minute + ":0" + second;
        }
        else
        {
            textTimeValue.text = "0" + minute + ":" + second;
        }

        stopwatch.Reset();
        mobileButtons.brakeButton.pressing = true;
        textPassOrFail.text = "FAIL";
        textPassOrFail.color = Color.red;
        textABCDF.text = "F";
        canvasFPS.SetActive(false);
        sceneCamera.SetActive(true);
        leftMirror.enabled = false;
        rightMirror.enabled = false;
        middleMirror.enabled = false;
        interiorCarCamera.SetActive(false);

        additionalInfoAboutEnd.text = "The Car Has Been Damaged!";
        attemptInfo.SetTrigger("ShowInfoByDamage");
    }

    /// <summary>
    /// Sets up the preview before the first attempt: the car sits on the goal and the scene camera
    /// shows it from initialSceneView.
    /// </summary>
    public void FirstSceneStart()
    {
        attemptCompleteCanvas.SetActive(true);
        canvasCar.SetActive(true);
        canvasCarCanvas.enabled = false;
        canvasFPS.SetActive(false);

        // Stops any replay still looping from an earlier Submit.
        StopCoroutine("ShowPerfectPosition");
        // The interior camera's listener is turned off here; sceneStart turns it back on.
        interiorCarCamera.GetComponent<AudioListener>().enabled = false;
        interiorCarCamera.SetActive(false);
        playerFPS.SetActive(false);

        playerCar.transform.position = parkingZoneCenter.position;
        playerCar.transform.rotation = parkingZoneCenter.rotation;
        // Detached from the car, because sceneStart parents it to the car for the top view.
        sceneCamera.transform.parent = null;
        sceneCamera.SetActive(true);

        // The "park here" text faces the scene camera during the preview; sceneStart points it at
        // the interior camera.
        parkHereTextLookAt.cameraTransformToLookAt = sceneCamera.transform;
        parkHereSign.SetActive(true);

        sceneCamera.transform.position = initialSceneView.position;
        sceneCamera.transform.rotation = initialSceneView.rotation;
        // Keeps putting the car back on the goal until sceneStart stops it.
        StartCoroutine("ShowParkingPositionCoroutine");
    }

    /// <summary>
    /// Every 2 seconds it reactivates the car and puts it 0.3 units above the zone centre, so the
    /// preview holds even if the car is moved or turned off.
    /// </summary>
    IEnumerator ShowParkingPositionCoroutine()
    {
        while (true)
        {
            playerCar.SetActive(true);
            playerCar.transform.position = parkingZoneCenter.position + new Vector3(0, 0.3f, 0);
            playerCar.transform.rotation = parkingZoneCenter.rotation;
            yield return new WaitForSeconds(2);
        }
    }
    void PutCar()
    {
        playerCar.transform.position = parkingZoneCenter.position + new Vector3(0, 0.3f, 0);
        playerCar.transform.rotation = parkingZoneCenter.rotation;
    }

    /// <summary>
    /// Like PutCar, but the car sits 0.1 units above the zone centre instead of 0.3.
    /// </summary>
    void EnableCar()
    {
        playerCar.transform.position = parkingZoneCenter.position + new Vector3(0, 0.1f, 0);
        playerCar.transform.rotation = parkingZoneCenter.rotation;
    }

    void PutToParkingZone()
    {
        PutCar();
    }

    void PutToInitialPosition()
    {
        playerCar.transform.position = carStartPosition.position;
        playerCar.transform.rotation = carStartPosition.rotation;
    }
    /// <summary>
    /// Starts an attempt from either the preview or a finished result. It resets characters, ads
    /// and traffic, switches to the interior camera, puts the car at its start pose and starts the
    /// stopwatch.
    /// </summary>
    public void sceneStart()
    {
        // Characters collected through CharactersToReset during the last attempt are reset once
        // and then forgotten.
        if (charactersToReset.Count > 0)
        {
            foreach (NavMeshMover animationCharacter in charactersToReset)
            {
                animationCharacter.Reset();
            }
            charactersToReset.Clear();
        }


        StopCoroutine("ShowPerfectPosition");

        // With showEachNAttempts 3, the counter runs 0, 1, 2: the ad shows when it is 2, and it
        // then wraps to 0, so one start in three shows an ad.
        if (adIterator == showEachNAttempts - 1)

        {
            GameController.ShowVideoAd();
        }
        adIterator++;
        if (adIterator == showEachNAttempts)
        {
            adIterator = 0;
        }

        if (trafficManager != null)
        {
            trafficManager.ResetCars();
        }

        canvasCar.SetActive(true);
        canvasCarCanvas.enabled = true;
        playerCarCollider.enabled = true;
        playerFPS.SetActive(false);
        interiorCarCamera.GetComponent<AudioListener>().enabled = true;
        interiorCarCamera.SetActive(false);

        parkHereSign.SetActive(false);
        parkHereTextLookAt.cameraTransformToLookAt = interiorCarCamera.transform;

        // While parented, the scene camera follows the car from topViewCameraPosition, which is
        // the view Submit and CarIsDamaged switch to when they reactivate it.
        sceneCamera.transform.SetParent(playerCar.transform);
        sceneCamera.transform.position = topViewCameraPosition.transform.position;
        sceneCamera.transform.rotation = topViewCameraPosition.transform.rotation;

        // Drops any pending ChangeTextBack and stops the preview loop, which would otherwise pull
        // the car back to the goal within 2 seconds.
        CancelInvoke();
        StopCoroutine("ShowParkingPositionCoroutine");

        playerCar.SetActive(true);
        // Start resumes from zero here, because Submit and CarIsDamaged already reset the
        // stopwatch.
        stopwatch.Start();

        mobileButtons.brakeButton.pressing = false;
        gearPRND.gear.value = 0;

        // Clears the damage flag so a new attempt can run after CarIsDamaged.
        mobileCarController.isDamaged = false;

        if (SceneStarted != null)
        {
            SceneStarted();
        }

        // The attempt info panel is told to hide on every start except the first.
        if (!isFirstSceneStart)
        {
            attemptInfo.SetTrigger("HideInfo");
        }
        else
        {
            isFirstSceneStart = false;
        }
        float randomTime = 2f;
        playerCar.transform.position = carStartPosition.position;
        // Velocity is zeroed so the car does not carry speed from its last position into the start
        // pose.
        playerCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
        playerCar.transform.rotation = carStartPosition.rotation;
        playerFPS.SetActive(false);
        canvasFPS.SetActive(false);
        leftMirror.enabled = true;
        rightMirror.enabled = true;
        middleMirror.enabled = true;

        sceneCamera.SetActive(false);
        interiorCarCamera.SetActive(true);


        parkingCylinder.SetActive(true);
        parkingCylinder.GetComponent<MeshRenderer>().enabled = true;
        // Tells the parking cylinder that an attempt is running; Submit sets this back to false.
        parkingCylinderScript.setSceneStarted(true);

        ChangeTextBack();
    }

    /// <summary>
    /// "Car" puts the car back at its start pose with the prompt animated. "Person" moves the
    /// walking player 4 units along world forward from the car, not along the car's facing. Any
    /// other string is ignored.
    /// </summary>
    public void BorderExited(string who)
    {
        if (who.Equals("Car"))
        {
            playerCar.transform.position = carStartPosition.position;
            playerCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
            playerCar.transform.rotation = carStartPosition.rotation;
            ChangeTextBack();
            infoToPlayerAnimator.SetTrigger("Animate");
        }
        else if (who.Equals("Person"))
        {
            playerFPS.transform.position = playerCar.transform.position + Vector3.forward * 4;
            playerFPS.transform.rotation = playerCar.transform.rotation;
        }
    }

    /// <summary>
    /// Stopping the stopwatch pauses the countdown in Update; the resume handlers restart it from
    /// the same elapsed time.
    /// </summary>
    public void PauseButtonPressed()
    {
        drivingDashboardAnimator.SetTrigger("Off");
        onPauseMenuAnimator.SetTrigger("On");
        stopwatch.Stop();
    }

    public void PauseButtonPressedFromFirstPerson()
    {
        firstPersonUIAnimator.SetTrigger("Off");
        firstPersonOnPauseMenuAnimator.SetTrigger("On");

        stopwatch.Stop();
    }

    public void ResumeButtonPressed()
    {
        drivingDashboardAnimator.SetTrigger("On");
        onPauseMenuAnimator.SetTrigger("Off");

        stopwatch.Start();
    }

    public void ResumeButtonPressedFromFirstPerson()
    {
        firstPersonUIAnimator.SetTrigger("On");
        firstPersonOnPauseMenuAnimator.SetTrigger("Off");

        stopwatch.Start();
    }

    /// <summary>
    /// Starts the fade on child 2 of the car canvas; LoadNewScene reloads the active scene after
    /// its 3-second wait.
    /// </summary>
    public void RestartButtonPressed()
    {
        StartCoroutine(LoadNewScene(SceneManager.GetActiveScene().buildIndex));
        canvasCar.transform.GetChild(2).gameObject.GetComponent<Animator>().SetTrigger("Fade");
    }

    public void RestartButtonPressedFromFirstPerson()
    {
        StartCoroutine(LoadNewScene(SceneManager.GetActiveScene().buildIndex));
        canvasFPS.transform.GetChild(2).gameObject.GetComponent<Animator>().SetTrigger("Fade");
    }

    /// <summary>
    /// Build index 0 is loaded, after the same fade and wait as a restart.
    /// </summary>
    public void MainMenuButtonPressed()
    {
        StartCoroutine(LoadNewScene(0));
        canvasCar.transform.GetChild(2).gameObject.GetComponent<Animator>().SetTrigger("Fade");
    }

    public void MainMenuButtonPressedFromFirstPerson()
    {
        StartCoroutine(LoadNewScene(0));
        canvasFPS.transform.GetChild(2).gameObject.GetComponent<Animator>().SetTrigger("Fade");
    }

    public void SettingsButtonPressed()
    {
        onPauseMenuAnimator.SetTrigger("SettingsOn");
    }

    public void SettingsButtonPressedFromFirstPerson()
    {
        firstPersonOnPauseMenuAnimator.SetTrigger("SettingsOn");
    }

    public void BackFromSettings()
    {
        onPauseMenuAnimator.SetTrigger("SettingsOff");
    }

    public void BackFromSettingsFromFirstPerson()
    {
        firstPersonOnPauseMenuAnimator.SetTrigger("SettingsOff");
    }

    /// <summary>
    /// Only the first toggle that is on is applied, in the order low, normal, high; the level is
    /// saved to PlayerPrefs and applied at once.
    /// </summary>
    public void SetQualityFromFirstPerson()
    {
        if (lowQualityToggleFromFirstPerson.isOn)
        {
            PlayerPrefs.SetInt(StaticClasses.QUALITY_SETTINGS, StaticClasses.LOW_QUALITY);
            QualitySettings.SetQualityLevel(StaticClasses.LOW_QUALITY, true);
        }
        else if (normalQualityToggleFromFirstPerson.isOn)
        {
            PlayerPrefs.SetInt(StaticClasses.QUALITY_SETTINGS, StaticClasses.NORMAL_QUALITY);
            QualitySettings.SetQualityLevel(StaticClasses.NORMAL_QUALITY, true);
        }
        else if (highQualityToggleFromFirstPerson.isOn)
        {
            PlayerPrefs.SetInt(StaticClasses.QUALITY_SETTINGS, StaticClasses.HIGH_QUALITY);
            QualitySettings.SetQualityLevel(StaticClasses.HIGH_QUALITY, true);
        }
    }

    /// <summary>
    /// Only the first toggle that is on is applied, in the order wheel, arrow, tilt, passing
    /// "Wheel", "Arrow" or "Gyro" to mobileButtons.
    /// </summary>
    public void SetSteeringMethodFromFirstPerson()
    {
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

    /// <summary>
    /// Waits 3 seconds so the fade can play, then loads the scene asynchronously and yields each
    /// frame until loading is done.
    /// </summary>
    IEnumerator LoadNewScene(int sceneIndex)
    {

        yield return new WaitForSeconds(3);

        AsyncOperation async = SceneManager.LoadSceneAsync(sceneIndex);

        while (!async.isDone)
        {
            yield return null;
        }

    }
}
