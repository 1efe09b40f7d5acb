// Stand-in for the parts of Realistic Car Controller that the game's scripts name but don't hold:
// its settings asset, its follow camera and its car controller (only the name of which is used).
using UnityEngine;

public class RCC_Settings
{
    static RCC_Settings instance;

    public static RCC_Settings Instance => instance ?? (instance = new RCC_Settings());

    public float UIButtonSensitivity = 3f;
    public float UIButtonGravity = 5f;
}

/// <summary>Follows the car it is given, from behind and above, looking at it.</summary>
public class RCC_Camera : MonoBehaviour
{
    public GameObject playerCar;

    public void SetPlayerCar(GameObject player)
    {
        playerCar = player;
    }

    void LateUpdate()
    {
        if (playerCar == null) { return; }
        transform.position = playerCar.transform.position + playerCar.transform.rotation * new Vector3(0f, 2f, -6f);
        transform.LookAt(playerCar.transform);
    }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
}
