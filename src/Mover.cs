/*
 * Moves an object out and back along one local axis, in steps of a third of boxSize, driven by
 * messages from the sibling TurnTrigger. Each TURN_BASE message takes one step outward until
 * countMove steps are done, then steps back to the start, and the cycle repeats. SAVE_TRANSFORM
 * takes a snapshot of the step count, the phase and the target. SAVE_ME restores that snapshot
 * instantly, and RESET eases back to the position recorded in Awake. Motion runs in the SmoothMove
 * coroutine, which is registered with Swarm while it runs and locks the player controller.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof(TurnTrigger))]
public class Mover : MonoBehaviour
{
	#region variable

	TurnTrigger _turnTrigger;

	// private
	int _countMove;

	// public
	[HideInInspector]
	public int _saveCountMove;

	/// <summary>
	/// This is the target of the current step, not a fixed rest point.
	/// </summary>
	protected Vector3 _startPosition;
	protected Vector3 _resetPoint;
	
	[HideInInspector]
	public Vector3 _pointSaveMe;

	[HideInInspector]
	public bool _isMovedSaveMe;

	protected bool _isMoved;
	#endregion

	#region inspector
	public Direction direction;

	// apply for 1/3 box size could not decrease 
	public float boxSize;

	public int countMove;

	public int speedMove; 
	#endregion

	#region unity 

	public void Awake(){
		_resetPoint = transform.localPosition;
	}

	public virtual void Start()
	{
		_turnTrigger = GetComponent<TurnTrigger> ();
		_turnTrigger.SetTriggerEndTurn (EndTurnProcess);
		// Init runs after the callback is registered.
		Init ();
	}

	#endregion

	#region variable

	public virtual void Init()
	{
		_startPosition = transform.localPosition;
		_pointSaveMe = transform.localPosition;
	}

	protected virtual void EndTurnProcess(string message)
	{
		if (message == GameKey.SAVE_TRANSFORM) 
		{
			SaveTransform ();
		}

		if (message == GameKey.TURN_BASE) 
		{
			Move ();
		}

		if (message == GameKey.RESET) 
		{
			Reset ();
		}

		if (message == GameKey.SAVE_ME) 
		{
			SaveMe (_isMovedSaveMe, _saveCountMove, _pointSaveMe);
		}
	}

	protected void Reset()
	{
		_isMoved = false;
		_countMove = 0;

		_startPosition = _resetPoint;
		StopAllCoroutines ();
		// Stopping the coroutines skips their DestroyThread calls, so Swarm's counter is cleared
		// here instead.
		Swarm.Instance.countThread = 0;
		StartCoroutine (SmoothMove (transform, _startPosition, Time.fixedDeltaTime * speedMove));
	}

	/// <summary>
	/// The parameters share the fields' names, so the this. assignments below write the fields; the
	/// position snaps instead of easing.
	/// </summary>
	public void SaveMe (bool _isMovedSaveMe, int _saveCountMove, Vector3 _pointSaveMe)
	{
		// Assign 
		_isMoved = _isMovedSaveMe;
		_countMove = _saveCountMove;
		_startPosition = _pointSaveMe;
		
		StopAllCoroutines();
		transform.localPosition = _startPosition;

		this._isMovedSaveMe = _isMovedSaveMe;
		this._saveCountMove = _saveCountMove;
		this._pointSaveMe = _pointSaveMe;
	}

	protected void SaveTransform()
	{
		_saveCountMove = _countMove;
		_isMovedSaveMe = _isMoved;
		_pointSaveMe = _startPosition;
	}

	protected Vector3 GetDirection()
	{
		Vector3 dir = Vector3.zero;
		if (direction != Direction.None) {
			switch (direction) {
			case Direction.Forward:
				// Forward maps to -forward and Left to +right, so these names run against the
				// local axes.
				dir = -transform.forward;
				break;
			case Direction.Back:
				dir = transform.forward;
				break;
			case Direction.Left:
				dir = transform.right;
				break;
			case Direction.Right:
				dir = -transform.right;
				break;
			case Direction.Up:
				dir = transform.up;
				break;
			case Direction.Down:
				dir = -transform.up;
				break;
			default:
				break;
			}
		}

		return dir;
	}

	/// <summary>
	/// Example with countMove 2 and boxSize 3, which gives 1-unit steps: turns 1 and 2 step out,
	/// turn 3 hits the limit and steps back in the same call, and turn 4 returns to the start and
	/// clears _isMoved.
	/// </summary>
	protected  virtual void Move()
	{
		if (!_isMoved)
		{
			if (_countMove < countMove) {
				_countMove++;
				_startPosition += GetDirection () * boxSize / 3;
			} else {
				_isMoved = true;
			}
		}

		if (_isMoved) {

			if (_countMove > 0) {
				_countMove--;
				_startPosition -= GetDirection () * boxSize / 3;
			}

			if (_countMove <= 0) {
				_isMoved = false;
			}
		}

		// Stopping the coroutines first leaves only one SmoothMove writing the position.
		StopAllCoroutines ();
		// The step per frame is fixedDeltaTime times speedMove, for example 0.02 × 10 = 0.2 units.
		StartCoroutine (SmoothMove (transform, _startPosition, Time.fixedDeltaTime * speedMove));
	}

	protected IEnumerator SmoothMove (Transform moving, Vector3 destination, float step)
	{
		Swarm.Instance.RegisterThread ();
		// The controller stays locked while the mover travels. The move stops within 0.05 units,
		// so it may not land exactly on destination.
		while (Vector3.Distance (moving.localPosition, destination) > 0.05f) {
			PlayerState.isLockController = true;
			moving.localPosition = Vector3.MoveTowards (moving.localPosition, destination, step);
			yield return null;
		}
		Swarm.Instance.DestroyThread ();
	}
	#endregion

	protected void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		// Draws the full outward path, mapping the local offset through the parent's axes into
		// world space.
		Vector3 offset = GetDirection() * countMove * boxSize/3;
		Vector3 worldOffset = transform.parent.right * offset.x + transform.parent.up * offset.y 
			+ transform.parent.forward * offset.z;
		Gizmos.DrawLine(transform.position, transform.position + worldOffset);
	}
}
