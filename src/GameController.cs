/*
 * Runs level selection, saved results and settings that persist between sessions. Awake looks up
 * the loading-fade animator and the steering and quality toggles by object name, applies any saved
 * quality level and publishes the traffic car materials through StaticClasses. Start fills each
 * level panel from PlayerPrefs, syncs the toggles with the current quality and the saved steering
 * method, and initializes Appodeal interstitials. Every scene load starts an asynchronous load
 * coroutine and triggers the fade animation together. GradeToInteger and IntegerToGrade convert
 * between letter grades and the 0 to 10 scale that decides pass or fail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Each entry is a level panel; index i is tied to the saved keys "Level" + (i + 1) and "Level"
    /// + (i + 1) + "Time".
    /// </summary>
    public GameObject[] levels;

    private Text[] gradeLetters;
    private Text[] gradeWord;
    private Text[] levelPassOrFail;
    private Text[] attemptNow;
    private Text[] timeWord;
    private Text[] timeValue;

    public Animator loadingScreenAnimator;

    private Toggle wheelSteeringToggle;
    private Toggle arrowSteeringToggle;
    private Toggle tiltSteeringToggle;

    private Toggle lowQualityToggle;
    private Toggle normalQualityToggle;
    private Toggle highQualityToggle;

    private RCC_MobileButtonsEdited mobileButtons;
    public Material[] trafficCarMaterials;

    void Awake()
    {
        // These objects must be active and named exactly so when Awake runs; if one is missing,
        // Find returns null and GetComponent throws.
        loadingScreenAnimator = GameObject.Find("FadeToWhite").GetComponent<Animator>();

        wheelSteeringToggle = GameObject.Find("ToggleWheel").GetComponent<Toggle>();
        arrowSteeringToggle = GameObject.Find("ToggleArrow").GetComponent<Toggle>();
        tiltSteeringToggle = GameObject.Find("ToggleTilt").GetComponent<Toggle>();

        lowQualityToggle = GameObject.Find("ToggleQualityLow").GetComponent<Toggle>();
        normalQualityToggle = GameObject.Find("ToggleQualityNormal").GetComponent<Toggle>();
        highQualityToggle = GameObject.Find("ToggleQualityHigh").GetComponent<Toggle>();

        // Applies the saved quality level in Awake, so it is already in effect when Start reads it
        // back to set the toggles.
        if (PlayerPrefs.HasKey("QualitySettings") == true)
        {
            int qualityLevel = PlayerPrefs.GetInt("QualitySettings");
            QualitySettings.SetQualityLevel(qualityLevel);
        }

        // Stored statically so the materials stay reachable after this object's scene is unloaded.
        StaticClasses.trafficCarMaterials = trafficCarMaterials;
    }

	void Start ()
    {
        int howManyLevels = levels.Length;

        // Six parallel arrays, one text per level panel, all indexed like levels.
        gradeLetters = new Text[howManyLevels];
        gradeWord = new Text[howManyLevels];
        levelPassOrFail = new Text[howManyLevels];
        attemptNow = new Text[howManyLevels];
        timeWord = new Text[howManyLevels];
        timeValue = new Text[howManyLevels];

        for (int i = 0; i < levels.Length; i++)
        {
            // Every level panel needs children named ABCDF, GradeWord, Level, NoAttempt, Time and
            // TimeValue.
            gradeLetters[i] = levels[i].transform.Find("ABCDF").GetComponent<Text>();
            gradeWord[i] = levels[i].transform.Find("GradeWord").GetComponent<Text>();
            levelPassOrFail[i] = levels[i].transform.Find("Level").GetComponent<Text>();
            attemptNow[i] = levels[i].transform.Find("NoAttempt").GetComponent<Text>();
            timeWord[i] = levels[i].transform.Find("Time").GetComponent<Text>();
            timeValue[i] = levels[i].transform.Find("TimeValue").GetComponent<Text>();
        }

        // find all stored grades playerprefs and enable text/text effects
        for(int i = 0; i < levels.Length; i++)
        {
            // For i = 0 this reads "Level1" for the grade and "Level1Time" for the time text.
            if (PlayerPrefs.HasKey("Level" + (i+1).ToString()) == true)
            {
                string grade = PlayerPrefs.GetString("Level" + (i + 1));

                gradeLetters[i].text = grade;
                
                // F and any unrecognized grade string both map to 0, so they are shown in red and
                // as failed.
                if(GradeToInteger(grade) == 0)
                {
                    gradeLetters[i].color = Color.red;
                }
                else
                {
                    gradeLetters[i].color = Color.green;
                }

                gradeLetters[i].enabled = true;
                gradeWord[i].enabled = true;
                levelPassOrFail[i].enabled = true;
                timeWord[i].enabled = true;
                timeValue[i].text = PlayerPrefs.GetString("Level" + (i + 1) + "Time");
                timeValue[i].enabled = true;

                // A saved result hides the "no attempt" label, and the branch below shows it when
                // no result exists.
                attemptNow[i].enabled = false;

                if (GradeToInteger(grade) == 0)
                {
                    levelPassOrFail[i].text = "FAILED!";
                    levelPassOrFail[i].color = Color.red;
                }
                else
                {
                    levelPassOrFail[i].text = "PASSED!";
                    levelPassOrFail[i].color = Color.green;
                }
            }
            else
            {
                gradeLetters[i].enabled = false;
                gradeWord[i].enabled = false;
                levelPassOrFail[i].enabled = false;
                timeWord[i].enabled = false;
                timeValue[i].enabled = false;

                attemptNow[i].enabled = true;
            }
        }

        int qualityLevel = QualitySettings.GetQualityLevel();

        StaticClasses.SetQualityToggles(qualityLevel, lowQualityToggle, normalQualityToggle, highQualityToggle);

        // A first run saves "Wheel" as the default, so later reads always find the key.
        if (PlayerPrefs.HasKey("SteeringMethod") == true)
        {
            StaticClasses.steeringMethod = PlayerPrefs.GetString("SteeringMethod");
        }
        else
        {

            PlayerPrefs.SetString("SteeringMethod", "Wheel");

            StaticClasses.steeringMethod = "Wheel";
        }

        mobileButtons = FindObjectOfType<RCC_MobileButtonsEdited>();        // for changing steering method, not in mainmenu

        // Marks the saved steering method's toggle as selected.
        StaticClasses.SetSteeringWheelToggles(StaticClasses.steeringMethod, wheelSteeringToggle, arrowSteeringToggle, tiltSteeringToggle);

        string appKey = "YOUR_APPODEAL_APP_KEY";
        AppodealAds.Unity.Api.Appodeal.disableLocationPermissionCheck();
        // Interstitial ads must be initialized here before ShowVideoAd can display one.
        AppodealAds.Unity.Api.Appodeal.initialize(appKey, AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);

    }

	void Update ()
    {

    }

    public static void ShowVideoAd()
    {
        AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
    }

    /// <summary>
    /// Called by EnterExitManager.EnterCar so the car canvas reflects the current steering method.
    /// </summary>
    public void SetCarCanvasSteeringToggles()
    {
        StaticClasses.SetSteeringWheelToggles(StaticClasses.steeringMethod, wheelSteeringToggle, arrowSteeringToggle, tiltSteeringToggle);
    }

    public void SetCarCanvasQualityToggles()
    {
        StaticClasses.SetQualityToggles(QualitySettings.GetQualityLevel(), lowQualityToggle, normalQualityToggle, highQualityToggle);
    }

    /// <summary>
    /// LevelNumberAbs is stored for every call, but a number outside 1 to 30 loads nothing.
    /// </summary>
    public void LoadByIndex(int levelNumber)
    {
        StaticClasses.LevelNumberAbs = levelNumber; // unscene dependent.

        // Worked cases: 5 gives LevelScene 5 in scene 1; 12 matches this first branch and gives
        // LevelScene 12 in scene 1; 14 gives LevelScene 2 in scene 2; 16 gives LevelScene 1 in
        // scene 3; 20 gives LevelScene 2 in scene 5.
        if (levelNumber >= 1 && levelNumber <= 12)
        {
            StaticClasses.LevelScene = levelNumber;     // level number vs level map

            StartCoroutine(LoadNewScene(1));

            loadingScreenAnimator.SetTrigger("Fade");
        }
        else if(levelNumber >=12 && levelNumber <= 15)
        {
            StaticClasses.LevelScene = levelNumber - 12;     // level number vs level map

            StartCoroutine(LoadNewScene(2));

            loadingScreenAnimator.SetTrigger("Fade");
        }
        else if (levelNumber >= 15 && levelNumber <= 18)
        {
            StaticClasses.LevelScene = levelNumber - 15;     // level number vs level map

            StartCoroutine(LoadNewScene(3));

            loadingScreenAnimator.SetTrigger("Fade");
        }
        else if (levelNumber >= 18 && levelNumber <= 30)
        {
            StaticClasses.LevelScene = levelNumber - 18;     // level number vs level map

            StartCoroutine(LoadNewScene(5));

            loadingScreenAnimator.SetTrigger("Fade");
        }
    }

    public void LoadMainMenu()
    {
        // Build index 0 is loaded here; LoadFreeDrive uses index 4 and LoadByIndex uses 1, 2, 3
        // and 5.
        StartCoroutine(LoadNewScene(0));

        loadingScreenAnimator.SetTrigger("Fade");
    }

    public void LoadFreeDrive()
    {
        StartCoroutine(LoadNewScene(4));

        loadingScreenAnimator.SetTrigger("Fade");
    }

    /// <summary>
    /// An interstitial is requested first, then the absolute level advances by one, so from level
    /// 12 this loads level 13, which is LevelScene 1 in scene 2.
    /// </summary>
    public void LoadNextLevel()
    {
        ShowVideoAd();

        StaticClasses.LevelNumberAbs++;

        LoadByIndex(StaticClasses.LevelNumberAbs);
    }

    /// <summary>
    /// Yields once per frame until the asynchronous load finishes; nothing runs after the loop.
    /// </summary>
    IEnumerator LoadNewScene(int sceneIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);

        while (!operation.isDone) {yield return null;}
    }

    

    /// <summary>
    /// The first toggle found on wins and its level is saved. Low caches the screen size the first
    /// time it is chosen, while the cached values are still zero, then sets 80% of it: 1920 by 1080
    /// becomes 1536 by 864. Normal and high restore the cached size only once it has been recorded.
    /// </summary>
    public void SetQuality()
    {
        if (lowQualityToggle.isOn == true)
        {
            PlayerPrefs.SetInt(StaticClasses.QUALITY_SETTINGS, StaticClasses.LOW_QUALITY);

            QualitySettings.SetQualityLevel(StaticClasses.LOW_QUALITY, true);

            if (StaticClasses.SCREEN_HEIGHT_VALUE == 0) { StaticClasses.SCREEN_HEIGHT_VALUE = Screen.height; }
            if (StaticClasses.SCREEN_WIDTH_VALUE == 0) { StaticClasses.SCREEN_WIDTH_VALUE = Screen.width; }

            Screen.SetResolution((int)(StaticClasses.SCREEN_WIDTH_VALUE * 0.8f), (int)(StaticClasses.SCREEN_HEIGHT_VALUE * 0.8f), true);
        }
        else if (normalQualityToggle.isOn == true)
        {
            PlayerPrefs.SetInt(StaticClasses.QUALITY_SETTINGS, StaticClasses.NORMAL_QUALITY);

            QualitySettings.SetQualityLevel(StaticClasses.NORMAL_QUALITY, true);

            if (StaticClasses.SCREEN_HEIGHT_VALUE > 0 && StaticClasses.SCREEN_WIDTH_VALUE > 0) { Screen.SetResolution(StaticClasses.SCREEN_WIDTH_VALUE, StaticClasses.SCREEN_HEIGHT_VALUE, true); }
        }
        else if (highQualityToggle.isOn == true)
        {
            PlayerPrefs.SetInt(StaticClasses.QUALITY_SETTINGS, StaticClasses.HIGH_QUALITY);

            QualitySettings.SetQualityLevel(StaticClasses.HIGH_QUALITY, true);

            if (StaticClasses.SCREEN_WIDTH_VALUE > 0 && StaticClasses.SCREEN_HEIGHT_VALUE > 0) { Screen.SetResolution(StaticClasses.SCREEN_WIDTH_VALUE, StaticClasses.SCREEN_HEIGHT_VALUE, true); }
        }
    }

    /// <summary>
    /// Changes the steering of the live car buttons; in a scene without RCC_MobileButtonsEdited it
    /// returns and does nothing. The tilt toggle is passed on as "Gyro".
    /// </summary>
    public void SetSteeringMethod()
    {
        if (mobileButtons == null) { mobileButtons = FindObjectOfType<RCC_MobileButtonsEdited>(); }
        if (mobileButtons == null) { return; }

        if(wheelSteeringToggle.isOn == true)
        {
            mobileButtons.SteeringMethodChanged("Wheel");
        }
        else if(arrowSteeringToggle.isOn == true)
        {
            mobileButtons.SteeringMethodChanged("Arrow");
        }
        else if(tiltSteeringToggle.isOn == true)
        {
            mobileButtons.SteeringMethodChanged("Gyro");
        }
    }

    /// <summary>
    /// Only saves the choice to PlayerPrefs, for screens where no car buttons exist.
    /// </summary>
    public void SetSteeringMethodFromMainMenu()
    {
        if (wheelSteeringToggle.isOn == true)
        {
            PlayerPrefs.SetString("SteeringMethod", "Wheel");
        }
        else if (arrowSteeringToggle.isOn == true)
        {
            PlayerPrefs.SetString("SteeringMethod", "Arrow");
        }
        else if (tiltSteeringToggle.isOn == true)
        {
            PlayerPrefs.SetString("SteeringMethod", "Gyro");
        }
    }

    /// <summary>
    /// Maps letter grades from A = 10 down to F = 0; any other string also returns 0.
    /// </summary>
    public static int GradeToInteger(string grade)
    {
        switch (grade)
        {
            case "A":
                {
                    return 10;
                }

            case "A-":
                {
                    return 9;
                }

            case "B+":
                {
                    return 8;
                }

            case "B":
                {
                    return 7;
                }

            case "B-":
                {
                    return 6;
                }

            case "C+":
                {
                    return 5;
                }

            case "C":
                {
                    return 4;
                }

            case "C-":
                {
                    return 3;
                }

            case "D+":
                {
                    return 2;
                }

            case "D":
                {
                    return 1;
                }

            case "F":
                {
                    return 0;
                }

            default:
                {
                    return 0;
                }
        }
    }

    /// <summary>
    /// Inverse of GradeToInteger, so "B+" maps to 8 and back to "B+"; any number outside 0 to 10
    /// returns "F".
    /// </summary>
    public static string IntegerToGrade(int gradeInt)
    {
        switch (gradeInt)
        {
            case 10:
                {
                    return "A";
                }

            case 9:
                {
                    return "A-";
                }

            case 8:
                {
                    return "B+";
                }

            case 7:
                {
                    return "B";
                }

            case 6:
                {
                    return "B-";
                }

            case 5:
                {
                    return "C+";
                }

            case 4:
                {
                    return "C";
                }

            case 3:
                {
                    return "C-";
                }

            case 2:
                {
                    return "D+";
                }

            case 1:
                {
                    return "D";
                }

            case 0:
                {
                    return "F";
                }

            default:
                {
                    return "F";
                }
        }
    }
}
