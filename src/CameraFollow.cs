/*
 * Keeps a camera rig at targetFollow's position and eases the main camera's field of view toward
 * the public fieldOfView target that other scripts write. Each frame it also reads two-finger
 * input. A second finger landing starts CameraRotation, and while that rotation runs, the
 * cameraRotation child is eased back to the origin with the camera re-aimed at it. Pinching
 * changes the field of view, clamped to 20–70. Shake fires ShakeNotifier, re-randomises colour
 * drift for one second, then fires AfterShakeNotifier. Reset, subscribed to game start, restores
 * the rig pose and takes the level data's transform as targetView.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraFollow : MonoBehaviour
{
    public Notifier RotateNotifier;
    public Notifier PinchNotifier;
    public Notifier PanNotifier;
    public Notifier ShakeNotifier;
    public Notifier AfterShakeNotifier;
    public Notifier HasNewLevelFOVNotifier;
    public float moveSpeed = 1f;
    public float zoomSpeed = 10f;
    public float comebackSpeed = 6;
    /// <summary>
    /// This is the target value, not the camera's current one. _ResetFOV damps the camera toward it
    /// each frame, and CameraController and pinching write it.
    /// </summary>
    public float fieldOfView = 40f;
    public float perspectiveZoomSpeed = 0.5f;
    public Transform targetFollow;
    /// <summary>
    /// Update does nothing until this is set. Reset fills it from LevelManager's data.
    /// </summary>
    public Transform targetView;
    public Transform cameraRotation;
    public static CameraFollow Instance;

    private Vector3 _firstPos;
    private Vector3 _disCam;
    /// <summary>
    /// Damping velocity for the cameraRotation position, shared by the drag and comeback motions.
    /// </summary>
    private Vector3 cv = Vector3.zero;
    private Vector2 _firstTouch;
    /// <summary>
    /// Damping velocity for the field of view.
    /// </summary>
    private float _cv;
    private bool _isMoving;
    private Camera _camera;
    public bool DemoFirstPerson;

    #region Unity functions
    void Awake()
    {
        _camera = Camera.main.GetComponent<Camera>();
        RegisterEvent();
        if (DemoFirstPerson)
        {
            targetFollow = GameObject.Find("Player").transform;
        }
        // Instance is assigned only after the start-game handler is registered. The handler itself
        // runs later, so the order does not matter to it.
        Instance = this;
    }

    private void RegisterEvent()
    {
        GameManager.startGameDelegate += delegate {
            Reset();
        };
    }

    void Update()
    {
        Debug.Log(Mathf.DeltaAngle(170f,180f).ToString());
        // Without a level view, the camera neither damps its field of view nor follows.
        if (!targetView)
            return;

        _ResetFOV();
        _ResetFollowPosition();
        try
        {
            TouchRotation();
            TouchZoom();
        }
        catch
        {
        }
    }
    #endregion

    #region Reset FOV and position
    private void _ResetFOV()
    {
        // Smooth time is deltaTime × zoomSpeed: at 60 fps with zoomSpeed 10, about 0.17 s.
        _camera.fieldOfView = Mathf.SmoothDamp(_camera.fieldOfView, fieldOfView, ref _cv, Time.deltaTime * zoomSpeed);
    }

    #region Pinch
    public void TouchZoom()
    {
        if (Input.touchCount == 2)
        {
            // The controller lock is raised and cleared within this one call.
            PlayerState.isLockController = true;
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;


            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            // ... change the orthographic size based on the change in distance between the touches.
            _camera.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed * Time.deltaTime;
            // Only the stored target is clamped. If the camera went past 70, _ResetFOV eases it
            // back on later frames. Fingers spreading by 30 px with speed 0.5 at 0.016 s move it
            // by −0.24.
            fieldOfView = Mathf.Clamp(_camera.fieldOfView, 20, 70f);
            PinchNotifier?.Invoke();
            PlayerState.isLockController = false;
        }
    }
    #endregion

    private void _ResetFollowPosition()
    {
        transform.position = targetFollow.transform.position;
    }
    #endregion

    #region Touch move
    private void _TouchMove()
    {
        if (Input.touchCount > 0)
        {
            try
            {
                Touch touch = Input.GetTouch(0);
                // Only the first finger's identity drives the drag.
                if(touch.fingerId != 0)
                    return; 
                if (touch.phase == TouchPhase.Began && !EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                {
                    _firstPos = cameraRotation.transform.position;
                    _firstTouch = touch.position;
                }
                if (Input.touchCount == 2 && touch.phase == TouchPhase.Moved && !EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                {
                    Vector2 offset = touch.position - _firstTouch;
                    // The pixel offset is scaled by fixedDeltaTime × 3. At 0.02, a 100 px drag
                    // moves the target 6 units against the camera's up or right axis.
                    Vector3 _target = _firstPos - _camera.transform.up * offset.y * Time.fixedDeltaTime * 3 - _camera.transform.right * offset.x * Time.fixedDeltaTime * 3;
                    cameraRotation.transform.position = Vector3.SmoothDamp(cameraRotation.transform.position, _target, ref cv, Time.fixedDeltaTime * moveSpeed);
                }
            }
            catch (UnityException ex)
            {
				Debug.LogError(string.Format("{0}:{1}", ex.Message, ex.StackTrace));
            }
        }
    }
    #endregion

    #region Rotation
    private void TouchRotation()
    {
        if (Input.touchCount == 2)
        {
            // Only the frame in which the second finger lands starts a rotation, and StartRotation
            // ignores repeat calls.
            if (Input.GetTouch(1).phase == TouchPhase.Began)
            {
                CameraRotation.Instance.StartRotation(null);
            }
        }
        if (CameraRotation.isRotation)
        {
            // While rotating, the rig child drifts back to the origin at comebackSpeed, and the
            // camera is turned to face it.
            cameraRotation.transform.position = Vector3.SmoothDamp(cameraRotation.transform.position, Vector3.zero, ref cv, Time.deltaTime * comebackSpeed);
            _LookAt(_camera.transform, cameraRotation.transform.position - _camera.transform.position);
            RotateNotifier?.Invoke();
        }
    }
    #endregion

    public void Shake()
    {
        ShakeNotifier?.Invoke();
        // The listeners hear ShakeNotifier before the one-second coroutine begins.
        StartCoroutine(_DoShake(_camera.transform, 0.5f, 1f));
    }

    /// <summary>
    /// Colour drift is re-randomised every frame for `time` seconds. Then the glitch is disabled
    /// and AfterShakeNotifier fires, which lets CameraController follow the level view again.
    /// </summary>
    private IEnumerator _DoShake(Transform obj, float amplitude, float time)
    {
        while (time > 0f)
        {
            time -= Time.deltaTime;
            CameraController.Instance.ColorDrift();
            yield return null;
        }
        CameraController.Instance.ColorDrift(true);

        AfterShakeNotifier?.Invoke();
    }

    private void _LookAt(Transform trans, Vector3 newDirection)
    {
        trans.rotation = Quaternion.LookRotation(newDirection);
    }

    public void Reset()
    {
        cameraRotation.transform.position = Vector3.zero;
        // The pivot returns to the origin facing 180 degrees around Y before the camera is
        // re-aimed at it.
        cameraRotation.transform.eulerAngles = new Vector3(0f, 180f, 0f);
        transform.position = targetFollow.position;
        // Without level data, the previous targetView is kept.
        if (LevelManager.Instance.data != null)
        {
            targetView = LevelManager.Instance.data.transform;
        }
        //RotationCamera
        _LookAt(_camera.transform, cameraRotation.transform.position - _camera.transform.position);
    }
}
