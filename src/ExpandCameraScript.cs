using UnityEngine;

/// <summary>
/// Holds the game camera and brings its zoom back out to orthographic size 1.
/// </summary>
public class ExpandCameraScript : MonoBehaviour
{
    public Camera expandCamera;

    /// <summary>
    /// One step up by the frame time, stopping at 1. True once the size is 1.
    /// </summary>
    public bool ZoomOut()
    {
        expandCamera.orthographicSize = Mathf.Min(expandCamera.orthographicSize + Time.deltaTime, 1f);
        return expandCamera.orthographicSize >= 1f;
    }
}
