/*
 * Exposes the world-space mouse position and the visible world bounds as static properties, backed
 * by delegates that Awake builds around the assigned camera or Camera.main. The getters work only
 * after some instance's Awake has run, and the last instance to wake decides which camera they
 * read.
 */
using UnityEngine;

public class CameraInfo : MonoBehaviour
{
    public Camera cam;  //Copy main Camera here

    private delegate Vector3 v3Delegate();
    private static v3Delegate findMousePos;

    private delegate Bounds boundsDelegate();
    private static boundsDelegate findCamerBounds;

    void Awake()
    {
        if (cam == null)
        {
            cam = Camera.main;  //if not assigned use main Camera
        }

        findMousePos = () =>
        {
            Vector3 mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
            // Depth is zeroed so the point lies on the z = 0 plane.
            mousePos.z = 0.0f;

            return mousePos;
        };
        findCamerBounds = () =>
        {
            // Width is aspect times height: an orthographic size of 5 at 1920x1080 gives 10 units
            // high and about 17.8 wide, centred on the camera.
            float camAspect = (float)cam.pixelWidth / cam.pixelHeight;
            float camH = Camera.main.orthographicSize * 2;
            Vector3 vectorSize = new Vector3(camAspect * camH, camH, 0);
            Bounds bounds = new Bounds(cam.transform.position, vectorSize);

            return bounds;
        };
    }

    public static Vector3 mousePosition
    {
        get { return findMousePos(); }
    }
    public static Bounds bounds
    {
        get { return findCamerBounds(); }
    }
}
