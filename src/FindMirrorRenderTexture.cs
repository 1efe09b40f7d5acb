/*
 * Points a mirror camera at the render texture the scene manager holds for the left, right or
 * middle mirror each time the object is enabled, and detaches the texture when it is disabled.
 */
using UnityEngine;

public class FindMirrorRenderTexture : MonoBehaviour
{
    private Camera camera;
    public RenderTexture renderTexture;     // find it at run-time instead
    public Mirror whichMirror;
    private SceneManagerFreeDrive sceneManager;

    public enum Mirror {left, right, middle};

	void Start ()
    {
        camera = GetComponent<Camera>();

        sceneManager = FindObjectOfType<SceneManagerFreeDrive>();
	}

    private void OnEnable()
    {
        // OnEnable can run before Start, so the scene manager and camera are looked up here
        // whenever they are still null.
        if (sceneManager == null) { sceneManager = FindObjectOfType<SceneManagerFreeDrive>(); }
        if (camera == null) { camera = GetComponent<Camera>(); }

        switch (whichMirror)
        {
            case Mirror.left:
                {
                    renderTexture = sceneManager.leftMirrorTexture;
                }
                break;
            case Mirror.right:
                {
                    renderTexture = sceneManager.rightMirrorTexture;
                }
                break;
            case Mirror.middle:
                {
                    renderTexture = sceneManager.middleMirrorTexture;
                }
                break;
        }

        // The texture is assigned on every enable, so a change to the scene manager's textures
        // takes effect the next time this object is enabled.
        camera.targetTexture = renderTexture;
    }

    private void OnDisable()
    {
        camera.targetTexture = null;
    }

    void Update ()
    {
        
	}
}
