/*
 * Drives the interior camera and the park sign in a loaded level. Drag events go straight into the
 * camera area's EventTrigger, touches are set on Input, and frames advance through Play. Each
 * assert checks the state the scene code leaves behind.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CameraTests : SceneTest
{
    [Fact]
    public void ADragTurnsTheInteriorViewAndAPinchNarrowsItWithinItsLimits()
    {
        TheSceneManagerScript level = Level(1, 1);
        level.sceneStart();
        Play.Frames();
        Camera camera = level.interiorCarCamera.GetComponent<Camera>();
        EventTrigger area = Scenes.Get<EventTrigger>("CameraArea");
        // The trigger count is taken after one frame and checked ten frames later, so listeners
        // added on every frame rather than once would fail here.
        int hooked = area.triggers.Count;
        Play.Frames(10);
        Assert.Equal(hooked, area.triggers.Count);
        area.OnBeginDrag(new PointerEventData { position = new Vector2(960, 540) });
        // A 192 px drag from x 960; the Low-quality drag below is 153.6 px from x 768, both in the
        // ratio 1.25. Each is expected to add 5 degrees of yaw, from 0 to 5 and then to 10.
        area.OnDrag(new PointerEventData { position = new Vector2(1152, 540) });
        Play.Frames(5);
        area.OnEndDrag(new PointerEventData());
        Play.Frames(5);
        Assert.Equal(5f, camera.transform.rotation.eulerAngles.y, 2);

        // At Low quality the screen is smaller: the same share of it turns the view as far.
        Play.Choose(Scenes.Get<Toggle>("ToggleQualityLow"), Scenes.Toggles("ToggleQualityLow", "ToggleQualityNormal", "ToggleQualityHigh"));
        level.gameController.SetQuality();
        area.OnBeginDrag(new PointerEventData { position = new Vector2(768, 432) });
        area.OnDrag(new PointerEventData { position = new Vector2(921.6f, 432) });
        Play.Frames(5);
        area.OnEndDrag(new PointerEventData());
        Assert.Equal(10f, camera.transform.rotation.eulerAngles.y, 2);

        // Each touch's earlier position is position minus deltaPosition, so the fingers go from
        // 200 px apart (900 and 1100) to 240 px apart. The same touches stay set for two frames,
        // giving 40 and then 20 degrees, and drag rotation is expected to be off while both are
        // down.
        Input.touches = new[]
        {
            new Touch { position = new Vector2(880, 500), deltaPosition = new Vector2(-20, 0) },
            new Touch { position = new Vector2(1120, 500), deltaPosition = new Vector2(20, 0) }
        };
        Play.Frames();
        Assert.Equal(40f, camera.fieldOfView);
        Assert.False(Scenes.Get<CameraRotation>("CameraArea").enabled);
        Play.Frames();
        Assert.Equal(20f, camera.fieldOfView);
        // Clearing the touches must turn drag rotation back on after one frame.
        Input.touches = new Touch[0];
        Play.Frames();
        Assert.True(Scenes.Get<CameraRotation>("CameraArea").enabled);
    }

    [Fact]
    public void TheSignFacesItsCameraAndTheCylinderMakesWayForTheCar()
    {
        TheSceneManagerScript level = Level(1, 1);
        Transform sign = level.parkHereTextLookAt.transform;
        GameObject cylinder = Scenes.Get("ParkingCylinder");
        Play.Frames();
        // A dot product of 1 to three places, between the sign's forward and the unit vector to
        // the camera, means the sign points straight at it. Before sceneStart that camera is the
        // scene camera.
        Assert.Equal(1f, Vector3.Dot(sign.forward, (level.sceneCamera.transform.position - sign.position).normalized), 3);
        // Before an attempt starts, the car touching the cylinder leaves its renderer on; after
        // sceneStart the same touch hides it and OnTriggerExit shows it again.
        Play.Touch(cylinder, level.playerCarCollider.gameObject);
        Assert.True(cylinder.GetComponent<MeshRenderer>().enabled);

        // During an attempt the sign is handed the interior camera.
        level.sceneStart();
        level.parkHereSign.SetActive(true);
        Play.Frames();
        Assert.Equal(1f, Vector3.Dot(sign.forward, (level.interiorCarCamera.transform.position - sign.position).normalized), 3);
        Play.Touch(cylinder, level.playerCarCollider.gameObject);
        Assert.False(cylinder.GetComponent<MeshRenderer>().enabled);
        Play.Touch(cylinder, level.playerCarCollider.gameObject, "OnTriggerExit");
        Assert.True(cylinder.GetComponent<MeshRenderer>().enabled);
    }
}
