using UnityEngine;

/// <summary>
/// Fits the camera to the screen's shape. Scenes are laid out for a 3:2 screen; on another shape
/// the orthographic size is scaled so that the same width is seen (less height on 4:3, more on 16:9).
/// </summary>
public static class CameraManager
{
    /// <summary>The shape nearest the screen's long side over its short side.</summary>
    public static Aspect ScreenAspect
    {
        get
        {
            float ratio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
            return ratio < 1.42f ? Aspect.FourThree : ratio < 1.64f ? Aspect.ThreeTwo : Aspect.SixteenNine;
        }
    }

    /// <summary>Call once on each scene's camera, as its size is scaled from the 3:2 layout.</summary>
    public static void UpdateCamera(Camera camera)
    {
        float ratio = ScreenAspect == Aspect.FourThree ? 4f / 3f : ScreenAspect == Aspect.SixteenNine ? 16f / 9f : 1.5f;
        camera.orthographicSize *= ratio / 1.5f;
    }
}
