/*
 * Checks the component that renders a blob camera into a small texture and shows it on the blob's
 * child display quad, and how its behaviour changes with the blob's name. Scene builds the shared
 * setup. Each test then runs a frame and reads the camera, its texture, the display's scale and
 * the game camera's zoom.
 */
using UnityEngine;
using Xunit;

public class BlobDisplayTests
{
    /// <summary>The scene's game camera and a blob camera with its (hidden) display quad.</summary>
    static (tk2dCamera, Camera, Transform) Scene(string blobName)
    {
        var gameCamera = new GameObject("gameCamera");
        gameCamera.AddComponent<Camera>();
        var tkCam = gameCamera.AddComponent<tk2dCamera>();
        var blob = new GameObject(blobName);
        var cam = blob.AddComponent<Camera>();
        cam.orthographicSize = 300;
        // The 50-unit offset shows whether the blob's camera is moved back to its parent's origin
        // or left where it was.
        blob.transform.localPosition = new Vector3(50, 0, 0);
        var display = new GameObject("display").transform;
        display.SetParent(blob.transform, false);
        display.gameObject.AddComponent<MeshRenderer>().enabled = false;
        blob.AddComponent<BlobDisplay>();
        return (tkCam, cam, display);
    }

    [Fact]
    public void BlobDisplayRendersItsCameraIntoATextureShownOnItsDisplaySizedFromTheView()
    {
        Engine.Reset();
        var (tkCam, cam, display) = Scene("gameplayCam");
        Engine.Step();

        // 1280x720 screen, orthographic size 300: the view is 1066.7 x 600 world units.
        Assert.Equal(1066.67f, display.localScale.x, 2);
        Assert.Equal((600f, 1f), (display.localScale.y, display.localScale.z));
        // 213 x 120 is the 1280 x 720 screen divided by 6, with 1280 / 6 = 213.3 truncated.
        Assert.Equal(213, cam.targetTexture.width);
        Assert.Equal(120, cam.targetTexture.height);
        Assert.Same(cam.targetTexture, display.GetComponent<Renderer>().material.GetTexture("_MainTex"));
        Assert.True(display.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(Vector3.zero, cam.transform.localPosition);
        Assert.True(cam.gameObject.activeSelf);
        Assert.Equal(1f, tkCam.ZoomFactor);
    }

    [Fact]
    public void ShadowCamKeepsItsZoomAndCakeCamStaysOff()
    {
        Engine.Reset();
        var (tkCam, shadowCam, _) = Scene("shadowCam");
        Engine.Step();
        Assert.Equal(0.85f, tkCam.ZoomFactor);
        // Unlike the gameplay blob, this camera keeps the (50, 0, 0) that Scene gave it.
        Assert.Equal(new Vector3(50, 0, 0), shadowCam.transform.localPosition);

        Engine.Reset();
        var (_, cakeCam, _) = Scene("cakeCam");
        Engine.Step();
        Assert.False(cakeCam.gameObject.activeSelf);
    }

    [Fact]
    public void TheScenesCakeCameraWaitsForTheDoorWhoseCakeItShows()
    {
        Engine.Reset();
        RunKit.Start();
        Assert.Null(GameObject.Find("cakeCam"));

        RunKit.Launch();
        // This leaves 1500 units to the level's first door, close enough for it to be spawned
        // within the next two frames.
        GameHelper.instance.distance = 15000 - 1500;
        Engine.Step(2);
        Camera cake = Door.inst.cakeCam.GetComponent<Camera>();
        Assert.True(cake.gameObject.activeInHierarchy);
        Assert.Same(cake.targetTexture, CakePartManager.currentManager.graphics.doorMaterial.GetTexture("_MainTex"));
    }
}
