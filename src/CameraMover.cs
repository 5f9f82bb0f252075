/*
 * Animates an orthographic camera toward a target point and zoom over timeToAnim seconds. GoTo
 * takes the current position and size as the start, clamps the target so the zoomed view stays
 * inside the starting view, and raises a flag. Update then interpolates position and size until
 * the move completes.
 */
using UnityEngine;

public class CameraMover : MonoBehaviour
{
    private Vector3 positionCamera;
    public Vector3 positionTarget;
    public Vector3 movePositionTarget;

    private Camera camera;

    /// <summary>
    /// Target size over starting size, fixed at Start; it sets how far from the centre GoTo lets
    /// the camera go.
    /// </summary>
    private float deltaScaleCamera;
    private bool camera_move_enabled;
    private float elapsed;
    private float timeToAnim = 0.9f;
    private float speed = 1.5f;

    public float sizeCameraTarg = 0.8f;
    public float sizeCamera = 0.8f;
    private float sizeSpeed = 1.5f;
    private Vector3 screenSize;
    void Start()
    {
        //cache camera
        camera = GetComponent<Camera>();
        sizeCamera = camera.orthographicSize;
     
        positionCamera = transform.position;

        deltaScaleCamera = sizeCameraTarg / camera.orthographicSize;
        // World position of the screen's top-right corner in the starting view, used as the
        // half-extent for clamping.
        screenSize =  camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        sizeSpeed = (camera.orthographicSize - sizeCameraTarg) / timeToAnim;
    }

    /// <summary>
    /// Advances elapsed by this frame's share of timeToAnim. Lerp clamps t to 1, so the frame that
    /// overshoots lands exactly on the target before movement stops.
    /// </summary>
    void Update()
    {
        if (camera_move_enabled)
        {
            elapsed += Time.deltaTime / timeToAnim;
            transform.position = Vector3.Lerp(positionCamera, movePositionTarget, elapsed);

            camera.orthographicSize = Mathf.Lerp(sizeCamera, sizeCameraTarg, elapsed);
            if (elapsed>1f)
            {
                camera_move_enabled = false;
            }
        }
    }
    private void GoTo(Vector3 position)
    {
        elapsed = 0;
        // Each move starts from where the camera is now.
        positionCamera = transform.position;
        sizeCamera = camera.orthographicSize;
        float x = position.x;
        float y = position.y;
        // Keeps the camera's own depth, so a target's z never moves the camera onto its plane.
        float z = transform.position.z;
        // The bounds are ±screenSize·(1 − deltaScaleCamera), symmetric about zero. Example: a
        // half-width of 1.78 with a ratio of 0.8 limits x to ±0.356.
        if (x < -screenSize.x + screenSize.x * deltaScaleCamera)
            x = -screenSize.x + screenSize.x * deltaScaleCamera;
        else
        if (x > screenSize.x - screenSize.x * deltaScaleCamera)
            x = screenSize.x - screenSize.x * deltaScaleCamera;
        
        

        if (y < -screenSize.y + screenSize.y * deltaScaleCamera)
            y = -screenSize.y + screenSize.y * deltaScaleCamera;
        else
        if (y > screenSize.y - screenSize.y * deltaScaleCamera)
            y = screenSize.y - screenSize.y * deltaScaleCamera;



        float delta = Mathf.Abs(x);
        speed = delta / timeToAnim;
        movePositionTarget = new Vector3(x, y, z);
        
        camera_move_enabled = true;
    }
    public void GoToTarget(GameObject targetObject)
    {
        GoTo(targetObject.transform.position);
    }

    public void GoToTarget(Vector3 position)
    {
        GoTo(position);
    }
}
