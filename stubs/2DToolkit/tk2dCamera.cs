// Stand-in for 2D Toolkit's camera (tk2dCamera): a zoom and the screen's extent in world units, and
// the event hub the game added to it ("updateMatrix" once its matrices change with the zoom).
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    const float nativeResolutionWidth = 1920, nativeResolutionHeight = 1080;
    [SerializeField] float zoomFactor = 1f;
    public Caller caller = new Caller();

    /// <summary>Above 1 zooms in (less of the world shows), below 1 zooms out.</summary>
    public float ZoomFactor { get { return zoomFactor; } set { zoomFactor = value; caller.Call("updateMatrix"); } }
    public float zoomScale { get { return 1f / zoomFactor; } }

    /// <summary>The part of the world on screen, relative to the camera's position (centred on it).</summary>
    public Rect ScreenExtents
    {
        get
        {
            float w = nativeResolutionWidth / zoomFactor, h = nativeResolutionHeight / zoomFactor;
            return new Rect(-w / 2, -h / 2, w, h);
        }
    }
}
