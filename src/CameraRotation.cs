/*
 * Turns this transform around Y while the shared static isRotation flag is set. A horizontal mouse
 * or touch drag measured from the start point drives it, or a held button direction. CameraFollow
 * reads the same flag to ease its rig back while rotating. Releasing button 0 ends any rotation
 * and clears button mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraRotation : MonoBehaviour
{
    public float limitDrag;
    private bool _isButton;
    private float _offset;
    private int _direction;
    public float rotationSpeed = 20;
    private float _rotationY;
    private Vector2 _initMouse;
    /// <summary>
    /// This flag is static, so it is shared by every instance and read by CameraFollow.
    /// </summary>
    public static bool isRotation = false;
    private GameObject _pointer;
    private RectTransform _pointerAnchor;
    private float limit = 1100;
    public static CameraRotation Instance;
    void Awake()
    {
        Instance = this;
        // A drag across the full screen width maps to 90 degrees.
        limitDrag = Screen.width;
    }
    public void StartRotation(GameObject pointer)
    {
        // A rotation already in progress keeps its original base angle and start point.
        if (isRotation)
            return;
        isRotation = true;
        CameraController.Instance.ResetFOV();
        _rotationY = transform.eulerAngles.y;
        _initMouse = Input.mousePosition;
    }
    private void _ControllPointer()
    {
        if (_pointer != null)
        {
            // The pointer's x follows 180 − yaw, scaled so a full turn spans 1100. A yaw of 90
            // gives 90 / 360 × 1100 = 275.
            float angle = 180 - transform.eulerAngles.y;
            Vector3 cur = _pointerAnchor.anchoredPosition;
            _pointerAnchor.anchoredPosition = new Vector3((angle / 360) * limit, cur.y, cur.z);
        }
    }

    public void ButtonClick(int direction)
    {
        _direction = direction;
        _rotationY = transform.eulerAngles.y;
        _isButton = true;
        isRotation = true;
    }
    private void _SetRotation(float angle)
    {
        _currentOffset = angle;
        // SmoothDampAngle takes the short way around the 0/360 wrap.
        smooth_y = Mathf.SmoothDampAngle(transform.eulerAngles.y, _rotationY + angle, ref velocity, Time.deltaTime * rotationSpeed);
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, smooth_y, transform.eulerAngles.z);
    }
    private float _currentOffset;
    private float smooth_y;
    private float velocity;
    private float xMoved;

    void Update()
    {
        if (!isRotation)
            return;
        if (Input.GetMouseButton(0))
        {
            xMoved = _initMouse.x - Input.mousePosition.x;
            if (_isButton == false)
                _SetRotation(xMoved / limitDrag * 90);
            else
            {
                // In button mode the offset grows by rotationSpeed × direction each frame. With 20
                // and direction 1, it reaches 60 after three frames.
                _offset += rotationSpeed * _direction;
                // The target is not re-damped when the offset has not moved, for example with
                // direction 0.
                if (System.Math.Abs(_offset - _currentOffset) > Mathf.Epsilon)
                    _SetRotation(_offset);
            }
        }
        // Release clears the flag and button state, so the next StartRotation or ButtonClick
        // samples a fresh base angle.
        if (Input.GetMouseButtonUp(0))
        {
            isRotation = false;
            _isButton = false;
            _offset = 0f;
        }
    }
}
