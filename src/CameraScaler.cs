/*
 * Scales the orthographic size once by 16:9 over the screen aspect, so the visible width matches
 * 16:9; a 4:3 screen grows it by a third.
 */
using UnityEngine;


public class CameraScaler : MonoBehaviour
{
    Camera cam;
    private const float KEEP_ASPECT = 16.0f / 9.0f;
    void Start()
    {
        cam = GetComponent<Camera>();
        var currentAspect = (float)Screen.width / (float)Screen.height;

        var scaleheight = 1.0f - currentAspect / KEEP_ASPECT;

        var scalewidth = KEEP_ASPECT / currentAspect;

        cam.orthographicSize = cam.orthographicSize * scalewidth;
    }


    void Update()
    {
    }
}
