/*
 * Renders the attached camera by hand FPS times per second while enabled: OnEnable turns off
 * automatic rendering and starts a loop that calls Render and then waits 1/FPS seconds, so FPS 5
 * renders every 0.2 s.
 */
using UnityEngine;
using System.Collections;

public class LessFrameManualRender : MonoBehaviour {

    Camera cam;
    public float FPS = 0;
    // Use this for initialization
    void Start () {
     
	}

    void OnEnable()
    {
        cam = GetComponent<Camera>();
        cam.enabled = false;
        StartCoroutine("DelayedRendering");
    }
    void OnDisable()
    {
        cam = GetComponent<Camera>();
        cam.enabled = false;
        // The coroutine was started by name, which a stop by string requires.
        StopCoroutine("DelayedRendering");
    }

    public IEnumerator DelayedRendering()
    {
        while (true) {
            cam.Render();
            yield return new WaitForSeconds(1.0f / FPS);
        }
    }

}
