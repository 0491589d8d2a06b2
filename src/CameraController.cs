/*
 * Moves the main camera and sets its field of view in response to game and turn events, unless the
 * player has locked the camera. It also offers helpers that drive the analog glitch effect. Start
 * subscribes handlers to static GameManager and PlayerControl events and to CameraFollow
 * notifiers, then restores the lock flag from PlayerPrefs. The handlers only flip two flags,
 * canFollow and _isFocusOnLevel. Update reads those flags each frame to ease toward the player
 * with a narrow field of view, or to zoom back out to the cached level value. Field of view
 * changes go through CameraFollow.Instance.fieldOfView, a target that CameraFollow damps the real
 * camera toward.
 */
using System.Collections;
using Kino;
using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour
{
    public Transform target;
    public float speed;
    public Sprite ActiveCameraButton;
    public Sprite DeactiveCameraButton;
    public Button EyeButton;
    public Notifier ToggleCameraNotifier;
    /// <summary>
    /// Set in Awake. CameraFollow and CameraRotation reach this controller through it, so the last
    /// instance to wake is the one they use.
    /// </summary>
    public static CameraController Instance;
    private bool _isFocusOnLevel;
    private bool canFollow;
    /// <summary>
    /// When true, the reset, the shake handlers and all Update movement are skipped. It is
    /// persisted as 1 or 0.
    /// </summary>
    private bool _isLockedCamera;
    private Vector3 velocity;
    private Vector3 _backupRotationPosition;
    private Quaternion _backupRotationRotation;
    /// <summary>
    /// Level field of view used by reset and zoom-out. It keeps 65 until HasNewLevelFOVNotifier
    /// fires and copies CameraFollow's current target.
    /// </summary>
    private float _cachedFOV = 65;
    private readonly float _FOCUS_PLAYER_FOV = 35;
    private readonly float _FOCUS_PLAYER_ZOOM_SPEED = 150f;
    private readonly float _FOCUS_LEVEL_ZOOM_SPEED = 5f;
    private readonly float _ON_RESET_FOV_FACTOR = 0.98f;
    private readonly float _ON_RESET_FOV_MARGIN_FACTOR = 0.04f;
    private readonly float _SCANLINEJITTER_MIN = 0.25f;
    private readonly float _SCANLINEJITTER_MAX = 0.5f;
    private readonly float _COLORDRIFT_MIN = 0.25f;
    private readonly float _COLORDRIFT_MAX = 0.5f;
    /// <summary>
    /// One damping velocity shared by ZoomOnPlayer and ZoomOutLevel, since both go through ZoomBy.
    /// </summary>
    private float cv;
    /// <summary>
    /// The handlers are kept in fields so that OnDestroy can remove the exact delegate instances it
    /// added.
    /// </summary>
    private GameManager.EventDelegate _onStartGame, _onRePlayGame, _onSaveMeGame;
    private PlayerControl.TurnPlayer _onTurnBegin, _onTurnEnd;

    #region Unity functions
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _RegisterEvent();
        _LoadToggleSetting();
    }

    // The static events outlive this object, so its handlers leave them with it.
    void OnDestroy()
    {
        GameManager.startGameDelegate -= _onStartGame;
        GameManager.rePlayGameDelegate -= _onRePlayGame;
        GameManager.saveMeGameDelegate -= _onSaveMeGame;
        PlayerControl.turnBegin -= _onTurnBegin;
        PlayerControl.turnEnd -= _onTurnEnd;
    }
    #endregion

    #region Toggle camera
    private void _LoadToggleSetting()
    {
        // With no saved key the camera starts locked. _SetCameraUI then writes 1, so the key
        // exists from then on.
        if (!PlayerPrefs.HasKey(GameKey.CAMERA_IS_LOCKED))
            _isLockedCamera = true;
        else
        {
            _isLockedCamera = PlayerPrefs.GetInt(GameKey.CAMERA_IS_LOCKED) == 1;
        }
        _SetCameraUI(_isLockedCamera);
    }

    public void ToggleEye()
    {
        // Each toggle is saved right away by _SetCameraUI before listeners are notified.
        _isLockedCamera = !_isLockedCamera;
        _SetCameraUI(_isLockedCamera);
        ToggleCameraNotifier?.Invoke();
    }

    private void _SetCameraUI(bool isLocked)
    {
        PlayerPrefs.SetInt(GameKey.CAMERA_IS_LOCKED, (isLocked) ? 1 : 0);
        if (EyeButton != null)
        {
            // A locked camera shows DeactiveCameraButton, and an unlocked one shows
            // ActiveCameraButton.
            EyeButton.image.sprite = ((isLocked) ? DeactiveCameraButton : ActiveCameraButton);
        }
    }
    #endregion

    #region Reset addon
    private void _Reset()
    {
        // A locked camera keeps its position and field of view across game starts and replays.
        if (_isLockedCamera)
            return;
        canFollow = false;
        _isFocusOnLevel = false;
        transform.position = Vector3.zero;
        Camera.main.fieldOfView = _cachedFOV;
        // Setting both the camera and CameraFollow's target keeps CameraFollow's per-frame damping
        // from pulling the value away again.
        CameraFollow.Instance.fieldOfView = _cachedFOV;
    }

    /// <summary>
    /// Only the target changes here, so the camera eases back over the following frames.
    /// CameraRotation calls this when a rotation starts.
    /// </summary>
    public void ResetFOV()
    {
        CameraFollow.Instance.fieldOfView = _cachedFOV;
    }

    private void _CacheFOV()
    {
        _cachedFOV = CameraFollow.Instance.fieldOfView;
    }
    #endregion

    #region Register event
    private void _RegisterEvent()
    {
        // Assigning inside += stores the delegate for OnDestroy and subscribes it in one
        // expression.
        GameManager.startGameDelegate += _onStartGame = delegate
        {
            _Reset();
        };

        GameManager.rePlayGameDelegate += _onRePlayGame = delegate
        {
            _Reset();
            // A replay resets and then runs a full-strength vertical jump for one second.
            StartCoroutine(_ReplayEffect(1f,1f));
        };

        GameManager.saveMeGameDelegate += _onSaveMeGame = delegate
        {
            // Save-me skips the reset and uses a weaker jump of 0.25 for one second.
            StartCoroutine(_ReplayEffect(0.25f, 1f));
        };

        // Shake stops following the player and switches to the level zoom-out. It starts from 98%
        // of the cached field of view: 65 gives 63.7.
        CameraFollow.Instance.ShakeNotifier += delegate
        {
            if (!_isLockedCamera)
            {
                _isFocusOnLevel = true;
                canFollow = false;
                Camera.main.fieldOfView = _cachedFOV * _ON_RESET_FOV_FACTOR;
            }
        };

        CameraFollow.Instance.AfterShakeNotifier += delegate
        {
            // A factor of 10 divides the smoothing time by ten, so the camera catches up with the
            // level view about ten times faster than normal following.
            if (!_isLockedCamera)
                FollowTarget(CameraFollow.Instance.targetView.position, 10f);
        };

        PlayerControl.turnBegin += _onTurnBegin = delegate
        {
            // Following stops while a turn is in progress.
            canFollow = false;
            _isFocusOnLevel = false;
        };
        PlayerControl.turnEnd += _onTurnEnd = delegate
        {
            // Following resumes after a turn, but Update also needs
            // PlayerControl.Instance.IsEndTurn to be true.
            canFollow = true;
            _isFocusOnLevel = false;
        };
        CameraFollow.Instance.HasNewLevelFOVNotifier += delegate
        {
            _CacheFOV();
        };
    }
    #endregion

    #region Follow
    void FollowTarget(Vector3 _target, float acceleratedFactor = 1f)
    {
        // Multi-touch frames are left to CameraFollow's pinch and rotation.
        if (Input.touchCount > 1)
            return;
        if (CameraFollow.Instance.targetView != null)
        {
            // The camera aims at the midpoint of the target and the level view. A target at
            // (4,0,0) and a view at (0,0,0) give (2,0,0), with smooth time deltaTime × speed /
            // acceleratedFactor.
            transform.position = Vector3.SmoothDamp(
                                     transform.position,
                                     (_target + CameraFollow.Instance.targetView.position) / 2,
                                     ref velocity,
                                     Time.deltaTime * (speed / acceleratedFactor));
        }
    }

    void ZoomOnPlayer()
    {
        ZoomBy(_FOCUS_PLAYER_FOV, _FOCUS_PLAYER_ZOOM_SPEED);
    }

    void ZoomOutLevel()
    {
        // The margin is 4% of the cached value, 2.6 for 65.
        ZoomBy(_cachedFOV, _FOCUS_LEVEL_ZOOM_SPEED,_cachedFOV * _ON_RESET_FOV_MARGIN_FACTOR);
    }

    /// <summary>
    /// fovMargin is added to the current value before damping. ZoomOutLevel therefore starts each
    /// frame 4% of the cached value higher: 65 gives 2.6.
    /// </summary>
    void ZoomBy(float fov, float zoomSpeed, float fovMargin = 0)
    {
        // The result is written to CameraFollow's target, not to the Camera, so the real value
        // lags behind through CameraFollow's own damping.
        CameraFollow.Instance.fieldOfView = Mathf.SmoothDamp(
                                                 CameraFollow.Instance.fieldOfView + fovMargin,
                                                 fov,
                                                 ref cv,
                                                 Time.deltaTime * zoomSpeed);
    }
    #endregion



    #region Effect
    private delegate void SendFloat(float number);

    /// <summary>
    /// With disableNow the value is zeroed and the component disabled. Otherwise any intensity
    /// above -0.5, including 0, enables the glitch and applies the value. Lower values do nothing.
    /// </summary>
    private void _ApplyEffect(SendFloat function, float intense = 0f, bool disableNow = false)
    {
        if (disableNow)
        {
            function(0);
            Kino.AnalogGlitch.Instance.enabled = false;
        }
        else if(intense > -0.5f)
        {
            Kino.AnalogGlitch.Instance.enabled = true;
            function(intense);
        }
    }

    public void VerticalJump(float intense = 0f, bool disableNow = false)
    {
        _ApplyEffect((_intense) => { Kino.AnalogGlitch.Instance.verticalJump = _intense; }, intense, disableNow);
    }

    public void ColorDrift(bool disableNow = false)
    {
        // Drift strength is drawn from 0.25 to 0.5 on each call. _DoShake calls this every frame.
        _ApplyEffect((_intense) => { Kino.AnalogGlitch.Instance.colorDrift = _intense; }, Random.Range(_COLORDRIFT_MIN, _COLORDRIFT_MAX), disableNow);
    }

    public void HorizontalShake(float intense = 0f, bool disableNow = false)
    {
        _ApplyEffect((_intense) => { Kino.AnalogGlitch.Instance.horizontalShake = _intense; }, intense, disableNow);
    }

    public void ScanLineJitter(bool disableNow = false)
    {
        // Jitter is drawn from 0.25 to 0.5 on each call.
        _ApplyEffect((_intense) => { Kino.AnalogGlitch.Instance.scanLineJitter = _intense; }, Random.Range(_SCANLINEJITTER_MIN, _SCANLINEJITTER_MAX), disableNow);
    }

    /// <summary>
    /// The countdown uses frame time, so the jump lasts at least duration seconds, ending on the
    /// first frame after it passes.
    /// </summary>
    private IEnumerator _ReplayEffect(float intense, float duration)
    {
        VerticalJump(intense, false);
        while (duration > 0f)
        {
            duration -= Time.deltaTime;
            yield return null;
        }
        // Ending with disableNow zeroes the vertical jump and turns the whole glitch component
        // off.
        VerticalJump(0f, true);
    }
    #endregion

    #region Update
    void Update()
    {
        if (!_isLockedCamera)
        {
            // Following and the zoom onto the player happen together, only after a turn has ended.
            if (canFollow && PlayerControl.Instance.IsEndTurn)
            {
                FollowTarget(target.position);
                ZoomOnPlayer();
            }
            // The level zoom-out runs for as long as a shake has set the flag, until a turn event
            // clears it.
            if (_isFocusOnLevel)
            {
                ZoomOutLevel();
            }
        }
    }
    #endregion
}
