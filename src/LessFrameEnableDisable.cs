using UnityEngine;

/// <summary>
/// Turns the camera on at a fixed rate and off after each render, so it draws about FPS times per
/// second.
/// </summary>
public class LessFrameEnableDisable : MonoBehaviour
{
    private Camera camera;
    public float FPS = 5f;   // f is essential, without it, it will give the error of double to float conversion
    
    // Use this for initialization
	void Start ()
    {
        camera = GetComponent<Camera>();

        if(camera == null)
        {
            Debug.Log("UUUUUUFFFFFFFFF");
        }

        // 1 / fps will be the setting
        InvokeRepeating("Render", 0f, 1f / FPS);
    }

    void OnDestroy()
    {
    }

    void Render()
    {
       camera.enabled = true;
    }
	
    /// <summary>
    /// Turning the camera off after it renders limits it to one frame per invoke.
    /// </summary>
    void OnPostRender()
    {
       camera.enabled = false;
    }
}
