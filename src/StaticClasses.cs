/*
 * Holds values shared across scenes and scripts: mutable static references and counters, read-only
 * PlayerPrefs keys and setting names, and two helpers. Each helper sets a three-way group of
 * toggles from either a quality level or a steering name. The helpers match literal values equal
 * to the LOW/NORMAL/HIGH_QUALITY and STEERING_* fields. Changing those fields without changing the
 * switch cases breaks the toggle sync.
 */
using UnityEngine;
using UnityEngine.UI;

public static class StaticClasses
{
    public static TheSceneManagerScript theSceneManagerScript;
    public static PlayerEnterCar playerEnterCar;
    public static CarExitEnoughRoom carExitEnoughRoom;
    public static Camera CarInteriorCamera;
    /// <summary>
    /// Quality levels are indices passed to QualitySettings.SetQualityLevel; only 0, 2 and 4 are
    /// used here.
    /// </summary>
    public static readonly int LOW_QUALITY = 0;
    public static int SCREEN_HEIGHT_VALUE, SCREEN_WIDTH_VALUE;
    public static int LevelScene = 1; //Start at LevelScene 1
    public static int NumberOfLevelsPerScene = 13;
    public static int LevelNumberAbs = 1;
    public static int numberOfLevelsPlayed = 0;
    /// <summary>
    /// Mutable and shared: SceneManagerFreeDrive overwrites it from PlayerPrefs at scene start.
    /// </summary>
    public static string steeringMethod = "Wheel";
    /// <summary>
    /// PlayerPrefs key under which the chosen quality level is saved.
    /// </summary>
    public static readonly string QUALITY_SETTINGS = "QualitySettings";
    public static readonly int NORMAL_QUALITY = 2;
    public static readonly int HIGH_QUALITY = 4;
    public static readonly string STEERING_METHOD = "SteeringMethod";
    public static readonly string STEERING_WHEEL = "Wheel";
    public static readonly string STEERING_ARROW = "Arrow";
    public static readonly string STEERING_TILT = "Gyro";
    public static Material[] trafficCarMaterials;

    public static readonly string MAIN_COLOR = "_Color";
    public static readonly string REFLECTION_COLOR = "_ReflectColor";
    public static readonly string YELLOW_CHEVROLET = "YellowChevrolet";
    public static readonly string BLUE_AUDI = "BlueAudi";
    public static readonly string RED_AUDI = "RedAudi";

    //Analytics Logging
    public static readonly string ANALYTICS_GRADE = "Grade";
    public static readonly string ANALYTICS_TIME = "Time";


    //Settings Constants
    public static readonly string SCREEN_HEIGHT = "ScreenHeight";
    public static readonly string SCREEN_WIDTH = "ScreenWidth";

    //Others
    public static readonly string NUMBER_OF_LEVELS_PLAYED = "NumberOfLevelsPlayed";


    /// <summary>
    /// Copies world position and rotation only; scale is left as it was.
    /// </summary>
    public static void setPosAndRot(GameObject obj, Transform trans)
    {
        obj.transform.position = trans.position;
        obj.transform.rotation = trans.rotation;
    }

    /// <summary>
    /// Exactly one toggle ends up on for levels 0, 2 and 4; any other level matches no case and
    /// leaves all three unchanged.
    /// </summary>
    public static void SetQualityToggles(int qualityLevel, Toggle low, Toggle normal, Toggle high)
    {
        switch (qualityLevel)
        {
            case 0:
                low.isOn = true;
                normal.isOn = false;
                high.isOn = false;
                break;
            case 2:
                low.isOn = false;
                normal.isOn = true;
                high.isOn = false;
                break;
            case 4:
                low.isOn = false;
                normal.isOn = false;
                high.isOn = true;
                break;
        }
    }

    /// <summary>
    /// Matching is case-sensitive, so only the exact strings Wheel, Arrow or Gyro change the
    /// toggles; anything else leaves them as they are.
    /// </summary>
    public static void SetSteeringWheelToggles(string method, Toggle wheel, Toggle arrow, Toggle gyro)
    {
        switch (method)
        {
            case "Wheel":
                wheel.isOn = true;
                arrow.isOn = false;
                gyro.isOn = false;
                break;
            case "Arrow":
                wheel.isOn = false;
                arrow.isOn = true;
                gyro.isOn = false;
                break;
            case "Gyro":
                wheel.isOn = false;
                arrow.isOn = false;
                gyro.isOn = true;
                break;
        }
    }

}
