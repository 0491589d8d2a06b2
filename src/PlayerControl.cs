/*
 * Rolls the player cube one edge at a time from touch drags. Update calls _MobileController while
 * playing, and _MouseController follows the same phases for the mouse. A press probes the
 * neighbouring cells with InitRayCast and fires turnBegin. Drag length past startDrag maps to a
 * roll angle from 0 to 90 through limitDrag, and _SetRoll applies it about the bottom edge facing
 * the drag. On release, angles under 30 roll back and larger ones complete. At 90, FallMove drops
 * the cube, probes again and fires turnEnd. The flags _isFixAngle, _isFalling, _isEndTurn and
 * _isWaitForResetHolding decide which phase runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// Swipes roll the cube about a bottom edge. At 90 degrees the roll ends and FallMove drops the
/// cube onto whatever lies below.
/// </summary>
[RequireComponent(typeof(Inventory))]
public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// True while FallMove's drop loop runs. Update ignores input during that time.
    /// </summary>
    bool _isFalling = false;
    /// <summary>
    /// Last position where the downward probe hit something.
    /// </summary>
    Vector3 _pointSaveMe;
    /// <summary>
    /// Probe hits to the right, below, forward, back and left. A side hit with a solid collider
    /// blocks a roll that way.
    /// </summary>
    RaycastHit _hitRight, _hitDown, _hitForward, _hitBack, _hitLeft;
    public float fallSpeed;
    public float cubeSize;
    /// <summary>
    /// Set by FallMove to the distance to the ground at the start of a drop.
    /// </summary>
    public float height;
    bool _isDied;
    /// <summary>
    /// Static, so every handler is shared across instances and scenes. turnBegin fires on a press
    /// and turnEnd after landing, each with _hitDown. dieEvent fires when a drop starts over
    /// nothing or over water.
    /// </summary>
    public static TurnPlayer turnBegin;
    public static TurnPlayer turnEnd;
    public delegate void TurnPlayer(RaycastHit hit);
    public static EventControl dieEvent;
    public delegate void EventControl();
    /// <summary>
    /// Set in Awake, so the last PlayerControl to wake is the one stored.
    /// </summary>
    public static PlayerControl Instance;
    void Awake()
    {
        Instance = this;
    }
    public bool IsFalling
    {
        get { return _isFalling; }
    }
    /// <summary>
    /// _isFixAngle is true while _ScrollSmooth animates, and Update skips input then. _isEndTurn
    /// marks a roll that has finished or been abandoned.
    /// </summary>
    bool _isFixAngle,_isEndTurn;
    public bool IsEndTurn { get { return _isEndTurn; } }

    public void Init()
    {
        // Pivots and the landing height treat localScale.x as the edge length.
        cubeSize = transform.localScale.x;
        // PlayerPrefs.GetFloat returns 0 for a missing key, which replaces the default limitDrag
        // of 80.
        SetSwipe();
        // Each Init call adds one more handler to ShakeNotifier, so calling Init twice doubles the
        // callbacks.
        CameraFollow.Instance.ShakeNotifier +=()=>{
            _isEndTurn = true;
            _isWaitForResetHolding = true;
        };
    }
    /// <summary>
    /// This scales the drag thresholds by 3 / screen diagonal in inches. On a 6 inch diagonal,
    /// limitDrag 80 becomes 40. Each call scales again. A dpi of 0 (unknown) leaves them as they are.
    /// </summary>
    public void SettingSwipeOnDevice(){
        if (Screen.dpi <= 0) return;
        float width = Screen.width / Screen.dpi;
        float height = Screen.height / Screen.dpi;
        float diagonal = Mathf.Sqrt(height * height + width * width);
        float scale = 3 / diagonal ;
        limitDrag = limitDrag * scale;
        startDrag = startDrag * scale;
        Debugger.Instance.ShowLog("Start: " + startDrag + " Limit: " + limitDrag + " size: " + diagonal);
    }
    public void InitRayCast()
    {
        // Rays start 0.05 outside each face and reach one more width. With a width of 1, they
        // start 0.55 from the centre and see surfaces up to 1.65 away, so only an adjacent block
        // counts.
        float size = GetComponent<BoxCollider>().bounds.size.x+0.1f;
        Vector3 right = ((Vector3.right * size) / 2) + transform.position;
        Vector3 down = -Vector3.up * size / 2 + transform.position;
        Vector3 forward = (Vector3.forward * size) / 2 + transform.position;
        Vector3 back = -Vector3.forward * size / 2 + transform.position;
        Vector3 left = -Vector3.right * size / 2 + transform.position;
        float maxDis = 1000f;
        Physics.Raycast(right, Vector3.right, out _hitRight, size);
        // Only the downward ray reaches 1000 units, so a missed _hitDown means nothing at all lies
        // below.
        Physics.Raycast(down, -Vector3.up, out _hitDown,maxDis);
        Physics.Raycast(forward, Vector3.forward, out _hitForward, size);
        Physics.Raycast(back, -Vector3.forward, out _hitBack, size);
        Physics.Raycast(left, -Vector3.right, out _hitLeft, size);
        // _hitDown is left unfiltered, so a trigger below, such as water, still counts as ground for
        // rolling.
        _hitRight = _CheckRay(_hitRight);
        _hitForward = _CheckRay(_hitForward);
        _hitBack = _CheckRay(_hitBack);
        _hitLeft = _CheckRay(_hitLeft);
        _BackupSaveMePosition();
    }
    void _BackupSaveMePosition()
    {
        if (_hitDown.collider != null)
        {
            _pointSaveMe = transform.position;
        }
    }

    /// <summary>
    /// Turns a trigger hit into an empty hit, so triggers never block a roll.
    /// </summary>
    RaycastHit _CheckRay(RaycastHit r){
        if (r.collider != null && r.collider.isTrigger)
        {
            return new RaycastHit();
        }
        return r;
    }

    public bool IsDied
    {
        get { return _isDied; }
    }
    /// <summary>
    /// Returns true for no ground or for a water-tagged trigger. Only the water case sets _isDied,
    /// so falling into empty space fires dieEvent while IsDied stays false.
    /// </summary>
    bool IsDie(RaycastHit ray)
    {
        if (ray.collider == null)
        {
            return true;
        }
        if(ray.collider != null && ray.collider.isTrigger && ray.collider.tag == GameKey.WATER_TAG){
            _isDied = true;
            return true;
        }
        return false;
    }
    /// <summary>
    /// This runs the drop after every completed roll. The parameter step is the per-frame step,
    /// and it grows each frame by gravity * elapsed^2 / 2.
    /// </summary>
    protected IEnumerator FallMove(Transform cube, float step)
    {
        float _countTime = 0;
        // Saves child 1's world rotation so it can be restored after the parent's rotation is
        // reset.
        AngleRenderer();
        // If a drop is already running, this call skips the drop but still resets rotation and
        // angle.
        if (!_isFalling)
        {
            RaycastHit ray;
            Physics.Raycast(cube.position, -Vector3.up, out ray, 1000);
            // dieEvent fires, but the drop below still runs.
            if (IsDie(ray))
            {
                if (dieEvent != null) dieEvent();
            }
            height = Vector3.Distance(transform.position, ray.point);
            // Starting at the origin makes the loop run at least once, unless the cube is within
            // 0.05 of the origin.
            Vector3 rayNewPosition = Vector3.zero;
            _isFalling = true;
            while (Vector3.Distance(cube.position, rayNewPosition) >= 0.05f)
            {
                _countTime += Time.deltaTime;
                // With gravity 1 and 0.02 s frames, the first frame adds 0.0002. The additions
                // grow with the square of elapsed time on top of the starting step, for example
                // 0.02 * fallSpeed 10 = 0.2.
                step += gravity * _countTime * _countTime / 2;
                yield return null;
                Physics.Raycast(cube.position, -Vector3.up, out ray, 1000);
                if (ray.collider != null && !ray.collider.isTrigger)
                {
                    // Parenting to whatever lies below lets the cube ride a moving platform such
                    // as an elevator. The ray is cast again after each yield to follow it.
                    cube.parent = ray.transform;
                    // The target puts the cube's centre half an edge above the hit point.
                    rayNewPosition = new Vector3(cube.position.x, ray.point.y + cubeSize / 2, cube.position.z);
                }
                else
                {
                    // With nothing solid below, the target is always 2 units down. The loop ends
                    // only once step reaches about 1.95 and MoveTowards lands on the target,
                    // unless Reset stops the coroutine first.
                    rayNewPosition = new Vector3(cube.position.x, cube.position.y - 2, cube.position.z);
                }
                cube.position = Vector3.MoveTowards(cube.position, rayNewPosition, step);
            }
            // Probes again from the landing spot, so turnEnd receives the new ground hit.
            InitRayCast();
            if (turnEnd != null) turnEnd(_hitDown);
            _isFalling = false;
        }
        // The roll's rotation is dropped here, and child 1 gets back the world rotation saved at
        // the start.
        transform.rotation = Quaternion.identity;
        _angle = 0;
        transform.GetChild(1).eulerAngles = rotationRenderer;
    }
    public void EventSaveMe()
    {
        // Clears only the roll state. The cube is not moved.
        _ResetStats();
    }
    public void SetSwipe(){
        limitDrag = PlayerPrefs.GetFloat(OptionUI.KEY_SWIPE);
    }
    /// <summary>
    /// Rotates about the bottom edge by moving to the pivot, setting the rotation, and moving back.
    /// The current rotation undoes the previous roll, so growing angles keep the same edge fixed.
    /// For example, down at 90 with edge 1 moves the centre from (0,0,0) to (0,0,1).
    /// </summary>
    void _SetRoll(MoveDirection moveDirection, float angle)
    {
        // When the direction changes, the old roll is undone. The angle argument is also zeroed,
        // so that frame leaves the cube flat, and the new angle applies from the next call.
        if (moveDirection != _moveDirectionPass)
        {
            angle = 0;
            var pivot = _GetPivot(_moveDirectionPass);
            transform.position += transform.rotation * pivot;
            transform.rotation = Quaternion.AngleAxis(Mathf.Abs(angle), _GetAxis(_moveDirectionPass));
            transform.position -= transform.rotation * pivot;
            transform.rotation = Quaternion.identity;
            _moveDirectionPass = moveDirection;
        }
        _moveDirection = moveDirection;
        var p = _GetPivot(moveDirection);
        transform.position += transform.rotation * p;
        transform.rotation = Quaternion.AngleAxis(Mathf.Abs(angle), _GetAxis(moveDirection));
        transform.position -= transform.rotation * p;
    }
    Vector3 _GetAxis(MoveDirection moveDirection)
    {
        // Each direction rolls along a world axis: down toward +z, up toward -z, left toward +x
        // and right toward -x.
        switch (moveDirection)
        {
            case MoveDirection.down:
                return Vector3.right;
            case MoveDirection.left:
                return -Vector3.forward;
            case MoveDirection.right:
                return Vector3.forward;
            case MoveDirection.up:
                return -Vector3.right;
        }
        return Vector3.zero;
    }
    Vector3 rotationRenderer;
    public void AngleRenderer()
    {
        // Must be called before the parent's rotation is reset. Child 1 is assumed to be the
        // visible model.
        rotationRenderer = transform.GetChild(1).eulerAngles;
    }
    Vector3 _GetPivot(MoveDirection moveDirection)
    {
        switch (moveDirection)
        {
            case MoveDirection.down:
                return new Vector3(0, -cubeSize / 2, cubeSize / 2);
            case MoveDirection.left:
                return new Vector3(cubeSize / 2, -cubeSize / 2, 0);
            case MoveDirection.right:
                return new Vector3(-cubeSize / 2, -cubeSize / 2, 0);
            case MoveDirection.up:
                return new Vector3(0, -cubeSize / 2, -cubeSize / 2);
        }
        return Vector3.zero;
    }
    /// <summary>
    /// Stops every coroutine, including a drop or a scroll. The cube is unparented from any
    /// platform, but its position and rotation are left as they are.
    /// </summary>
    public void Reset()
    {
        transform.GetChild(1).gameObject.SetActive(true);
        StopAllCoroutines();
        _isFalling = false;
        transform.parent = null;
        _angle = 0;
        _isFixAngle = false;
        _isEndTurn = false;
        _isDied = false;
    }
    void _ResetRoll()
    {
        // Runs on each new press: probe the neighbours, notify turnBegin, then clear the stats,
        // including the axis locks.
        InitRayCast();
        if (turnBegin != null) turnBegin(_hitDown);
        _ResetStats();
    }
    void _ResetStats(){
        _angle = 0;
        dragDistance = 0;
        _isEndTurn = false;
        _lockY = false;
        _lockX = false;
        _isWaitForResetHolding = false;
    }
    public void ExecuteWhenEndTurn(Notifier code){
        // If _isEndTurn is already true, code runs inside this call, because the coroutine runs up
        // to its first yield at once.
        StartCoroutine(_WaitForEndTurn(code));
    }

    IEnumerator _WaitForEndTurn(Notifier code){
        while(!_isEndTurn)
            yield return null;
        _isWaitForResetHolding = true;
        code();
    }

    void Update()
    {
        // Input is ignored while the camera rotates, a scroll animates, the cube falls, or the
        // controller is locked.
        if (CameraRotation.isRotation || _isFixAngle || _isFalling
            || PlayerState.isLockController)
            return;
        if (GameManager.gameState == GameState.Playing)
        {
            _MobileController();
        }
    }
    /// <summary>
    /// Handles the same phases as _MobileController with the mouse button, except that release is
    /// not blocked while a scroll runs.
    /// </summary>
    void _MouseController()
    {
        if (Input.GetMouseButtonUp(0))
        {
            _DragEnd();
            if (_angle >= 90) return;
            if (_angleCurrent < 90)
            {
                if (Mathf.Abs(_angle) < _limitFlipAngle)
                    StartCoroutine(_ScrollSmooth(0, autoScrollSpeed, false));
                if (Mathf.Abs(_angle) >= _limitFlipAngle)
                    StartCoroutine(_ScrollSmooth(90, autoScrollSpeed, true));
            }
            else
            {
                StartCoroutine(_ScrollSmooth(90, autoScrollSpeed, true));
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            //guard raycast ui
            if (EventSystem.current.IsPointerOverGameObject())
                return;
            _initPosition = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
            _initTouch = Input.mousePosition;
            _ResetRoll();
            _isWaitForResetHolding = true;
            UIManager.instance.SetCompassRaycast(false);
        }
        if (!_isEndTurn && _isWaitForResetHolding)
        {
            if (EventSystem.current.IsPointerOverGameObject()) return;
            if (Input.GetMouseButton(0))
            {
                _direction = Camera.main.ScreenPointToRay(Input.mousePosition).origin - _initPosition;
                _CacheDragDistanceMouse();
                if (dragDistance >= startDrag)
                {
                    var ray = _GetRayDirection(_GetMoveDirection(_direction));
                    if (ray.collider == null)
                    {
                        _angleCurrent = Mathf.Ceil(90 * (dragDistance - startDrag) / (limitDrag - startDrag));
                    }
                    if (!_isFixAngle)
                        _angle = Mathf.MoveTowards(_angle, _angleCurrent, Time.deltaTime * autoScrollSpeed);
                    if (Mathf.Abs(_angle) >= 90)
                    {
                        _isWaitForResetHolding = false;
                        _isEndTurn = true;
                        _angle = 90;
                        if (!_MoveFollowDrag(_GetMoveDirection(_direction), _angle))
                        {
                            _angle = 0;
                            return;
                        }

                        StartCoroutine(FallMove(transform, Time.deltaTime * fallSpeed));
                    }
                    _MoveFollowDrag(_GetMoveDirection(_direction), _angle);
                }
                else
                {
                    _angle = 0;
                    _SetRoll(_moveDirectionPass, _angle);
                }
            }
        }
        if (_isEndTurn && !_isWaitForResetHolding)
        {
            if (EventSystem.current.IsPointerOverGameObject()) return;
            if (Input.GetMouseButton(0))
            {
                if (dragDistance > startDrag)
                {
                    if (_GetRayDirection(_GetMoveDirection(_direction)).collider != null) return;
                    _MoveFollowDrag(_GetMoveDirection(_direction), 90);
                    StartCoroutine(_ScrollSmooth(90, autoScrollSpeed, true));
                    //avoid reroll
                    _initPosition = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
                    dragDistance = 0;
                    _initTouch = Input.mousePosition;
                }
                else{
                    _CacheDragDistanceMouse();
                }
            }
        }
    }
    /// <summary>
    /// A screen distance in pixels from the press point. Roll direction instead comes from
    /// world-space ray origins.
    /// </summary>
    float dragDistance;
    void _CacheDragDistanceMouse()
    {
        dragDistance = Vector3.Distance(Input.mousePosition, _initTouch);
    }
    void _CacheDragDistanceTouch(Touch t)
    {
        dragDistance = Vector3.Distance(t.position, _initTouch);
    }
    void _DragEnd()
    {
        UIManager.instance.SetCompassRaycast(true);
        _isWaitForResetHolding = true;
        _angleCurrent = 0;
    }
    /// <summary>
    /// Moves _angle toward the target at speed degrees per second, applying it each frame.
    /// MoveTowards lands exactly on the target, so the equality test ends the loop.
    /// </summary>
    IEnumerator _ScrollSmooth(float angle, float speed, bool fallMove)
    {
        if (angle == 0) fallMove = false;
        while (angle != _angle)
        {
            _isFixAngle = true;
            _angle = Mathf.MoveTowards(_angle, angle, Time.deltaTime * speed);
            _MoveFollowDrag(_GetMoveDirection(_direction), _angle);
            yield return null;
        }
        // A blocked direction makes _MoveFollowDrag refuse, so the final angle is set directly.
        if(_GetRayDirection(_GetMoveDirection(_direction)).collider != null){
            _SetRoll(_moveDirection, angle);
        }
        // Even a snap back to 0 marks the turn ended, so nothing more moves until a new touch
        // begins.
        _isEndTurn = true;
        _isFixAngle = false;
        if (fallMove)
            StartCoroutine(FallMove(transform, Time.deltaTime * fallSpeed));
    }
    MoveDirection _moveDirection = MoveDirection.none;
    bool _MoveFollowDrag(MoveDirection moveDirection, float angle)
    {
        // A roll is applied only when the last probe found ground below, a direction exists, and
        // no solid neighbour blocks that side. The return value reports whether it was applied.
        if (_hitDown.collider != null)
        {
            if (moveDirection == MoveDirection.none)
                return false;
            if (_GetRayDirection(moveDirection).collider == null)
            {
                _SetRoll(moveDirection, angle);
                return true;
            }
            return false;
        }
        return false;
    }
    bool _lockY, _lockX;
    MoveDirection _GetMoveDirection(Vector3 dragDirection)
    {
        // Only the world x and z of the drag count. The first non-zero call locks one axis for the
        // whole gesture, ties go to z, and the locks clear only in _ResetStats.
        var mz = dragDirection.z;
        var mx = dragDirection.x;
        if (Mathf.Abs(mz) == 0 && Mathf.Abs(mx) == 0)
            return MoveDirection.none;
        if (Mathf.Abs(mz) >= Mathf.Abs(mx) && !_lockY)
        {
            _lockX = true;
        }
        if (Mathf.Abs(mz) < Mathf.Abs(mx) && !_lockX)
        {
            _lockY = true;
        }
        if (!_lockY)
        {
            // The roll follows the drag: a drag toward -z gives up, which rolls toward -z.
            if (mz < 0) return MoveDirection.up;
            return MoveDirection.down;
        }
        else if (!_lockX)
        {
            if (mx < 0) return MoveDirection.right;
            return MoveDirection.left;
        }
        return MoveDirection.none;
    }
    Vector3 _initTouch, _initPosition, _direction;
    float _angle;
    /// <summary>
    /// A release at 30 degrees or more completes the roll. Below that it rolls back.
    /// </summary>
    float _limitFlipAngle = 30;
    public float gravity = 1;
    public float limitDrag = 80;
    /// <summary>
    /// In degrees per second. With 200 and 0.02 s frames, the angle moves 4 degrees per frame.
    /// </summary>
    public float autoScrollSpeed = 200;
    public float startDrag = 5;
    float _holdingDelayFactor;
    float _angleCurrent;
    bool _isWaitForResetHolding;
    /// <summary>
    /// The last direction a roll used, so a change of direction can undo it.
    /// </summary>
    MoveDirection _moveDirectionPass;
    RaycastHit _GetRayDirection(MoveDirection direction)
    {
        switch (direction)
        {
            case MoveDirection.down:
                return _hitForward;
            case MoveDirection.left:
                return _hitRight;
            case MoveDirection.right:
                return _hitLeft;
            case MoveDirection.up:
                return _hitBack;
        }
        // none maps to an empty hit, which reads as unblocked.
        return new RaycastHit();
    }
    Touch t;
    void _MobileController()
    {
        if (Input.touchCount > 0)
        {
            // Only the first touch is read.
            t = Input.GetTouch(0);
            //Handle finger movements based on TouchPhase
            if (t.phase == TouchPhase.Ended)
            {
                // Release is ignored while a scroll runs. An angle already at 90 means the drag
                // completed the roll itself.
                if (_isFixAngle) return;
                _DragEnd();
                if (_angle >= 90) return;
                if (_angleCurrent < 90)
                {
                    // For example, a release at 20 degrees rolls back, and one at 45 completes and
                    // falls.
                    if (Mathf.Abs(_angle) < _limitFlipAngle)
                        StartCoroutine(_ScrollSmooth(0, autoScrollSpeed, false));
                    if (Mathf.Abs(_angle) >= _limitFlipAngle)
                        StartCoroutine(_ScrollSmooth(90, autoScrollSpeed, true));
                }
                else
                {
                    StartCoroutine(_ScrollSmooth(90, autoScrollSpeed, true));
                }
            }
            // With two or more fingers down, only the release handling above runs.
            if (Input.touchCount>1) return;
            //Check if finger is over a UI element
            if (t.phase == TouchPhase.Began)
            {
                if (EventSystem.current.IsPointerOverGameObject(t.fingerId)) return;

                // The world origin gives the roll direction, and the pixel position gives the drag
                // length.
                _initPosition = Camera.main.ScreenPointToRay(t.position).origin;
                _initTouch = t.position;
                _ResetRoll();
                _isWaitForResetHolding = true;
                UIManager.instance.SetCompassRaycast(false);
            }
            //Move the cube if the screen has the finger moving.
            if (t.fingerId != 0) return;
            if (!_isEndTurn && _isWaitForResetHolding)
            {
                if (EventSystem.current.IsPointerOverGameObject(t.fingerId)) return;
                if (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)
                {
                    _direction = Camera.main.ScreenPointToRay(t.position).origin - _initPosition;
                    _CacheDragDistanceTouch(t);
                    //move delay
                    if (dragDistance >= startDrag)
                    {
                        if (_GetRayDirection(_GetMoveDirection(_direction)).collider == null)
                        {
                            // The angle is 90 * (d - startDrag) / (limitDrag - startDrag), rounded
                            // up. With 5 and 80, d = 42.5 gives 45 and d = 80 gives 90. A blocked
                            // side keeps the previous target.
                            _angleCurrent = Mathf.Ceil(90 * (dragDistance - startDrag) / (limitDrag - startDrag));
                        }
                        if (!_isFixAngle)
                            _angle = Mathf.MoveTowards(_angle, _angleCurrent, Time.deltaTime * autoScrollSpeed);
                        if (Mathf.Abs(_angle) >= 90)
                        {
                            _isWaitForResetHolding = false;
                            _isEndTurn = true;
                            _angle = 90;
                            // If the roll cannot be applied, the angle returns to 0 and the fall
                            // is skipped. _isEndTurn stays set until the next press.
                            if (!_MoveFollowDrag(_GetMoveDirection(_direction), _angle))
                            {
                                _angle = 0;
                                return;
                            }

                            StartCoroutine(FallMove(transform, Time.deltaTime * fallSpeed));
                        }
                        _MoveFollowDrag(_GetMoveDirection(_direction), _angle);
                    }
                    else
                    {
                        _angle = 0;
                        // Under startDrag the cube is laid flat along the last direction.
                        _SetRoll(_moveDirectionPass, _angle);
                    }
                }
            }
            // After the fall, keeping the finger moving chains another roll in the same locked
            // direction. The first Moved frame rolls at once because dragDistance still holds the
            // old value. Resetting the origin then makes each further roll need another startDrag
            // of travel.
            if (_isEndTurn && !_isWaitForResetHolding)
            {
                if (EventSystem.current.IsPointerOverGameObject(t.fingerId)) return;
                if (t.phase == TouchPhase.Moved)
                {
                    if (dragDistance > startDrag)
                    {
                        if (_GetRayDirection(_GetMoveDirection(_direction)).collider != null)
                        {
                            return;
                        }
                        _MoveFollowDrag(_GetMoveDirection(_direction),90);
                        StartCoroutine(_ScrollSmooth(90, autoScrollSpeed, true));
                        //avoid reroll
                        _initPosition = Camera.main.ScreenPointToRay(t.position).origin;
                        dragDistance = 0;
                        _initTouch = t.position;
                    }
                    else{
                        _CacheDragDistanceTouch(t);
                    }
                }
                else if (t.phase == TouchPhase.Stationary)
                {
                    // A finger held still sets the holding flag, which closes this branch, so
                    // chaining stops until a new touch begins.
                    _isWaitForResetHolding = true;
                }
            }
        }
    }
}
