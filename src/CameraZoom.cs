using UnityEngine;

public class CameraZoom : MonoBehaviour {

	Camera camera;
	public CameraRotation cameraRotation;

    public float perspectiveZoomSpeed = 0.5f;        // The rate of change of the field of view in perspective mode.

	public float minFieldOfView = 20.0f;
	public float maxFieldOfView = 60.0f;

	// Use this for initialization
	void Awake () {
	
	}

	void Start () {
        camera = GetComponent<Camera>();

        if (camera != null)
        {
        }

        StaticClasses.CarInteriorCamera = camera;

    }
	
	// Update is called once per frame
	void Update () 
	{
		// Fingers moving apart shrink the field of view (zoom in): a gap going from 200 to 210 px
		// gives -10 × 0.5 = -5 degrees.
		if (Input.touchCount == 2)
		{
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);

			// Rotation is paused during a two-finger pinch; any other touch count turns it back
			// on.
			cameraRotation.enabled = false;

			// Find the position in the previous frame of each touch.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

			// Find the magnitude of the vector (the distance) between the touches in each frame.
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

			// Find the difference in the distances between each frame.
			float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

			// Change the field of view based on the change in distance between the touches.
			camera.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;

			// Clamp the field of view between the configured minimum and maximum.
			camera.fieldOfView = Mathf.Clamp(camera.fieldOfView, minFieldOfView, maxFieldOfView);
		}
		else
		{
            cameraRotation.enabled = true;
		}
	}
}
