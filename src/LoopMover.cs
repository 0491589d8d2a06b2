/*
 * Moves an object back and forth along a line set by its first and last points, stepping once each
 * time its TurnTrigger reports a turn message. Turn messages also save the current position, reset
 * to the starting position or restore the saved position. Each step is a coroutine registered with
 * Swarm, so the swarm can count moves still in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(TurnTrigger))]
public class LoopMover : MonoBehaviour {

	protected Vector3 _direction;
	protected Vector3 _resetPoint;
	protected Vector3 _target;
	protected TurnTrigger _turnTrigger;

	[HideInInspector]
	public Vector3		 _pointSaveMe;
	public Transform[] points;
	public float boxSize;

	private float _speedFactor = 25f;

	public virtual void Start()	{
		_turnTrigger = gameObject.GetComponent<TurnTrigger> ();
		_turnTrigger.SetTriggerEndTurn (EndTurnProcess);
		// The direction is fixed at start from the first point to the last; moving the points
		// later does not change it.
		_direction = (points [points.Length - 1].position - points [0].position).normalized;
		_resetPoint = transform.position;
		_pointSaveMe = _resetPoint;
	}

	protected virtual void EndTurnProcess (string message) {
		if (message == GameKey.SAVE_TRANSFORM) {
			SaveTransform ();
		}
		if (message == GameKey.TURN_BASE) {
			Move ();
		}
		if (message == GameKey.RESET) {
			Reset ();
		}
		if (message == GameKey.SAVE_ME) {
			SaveMe (false, 0, _pointSaveMe);
		}
	}

	private void SaveTransform () {
		_pointSaveMe = transform.position;
	}

	private void Reset () {
		// StopAllCoroutines below skips DestroyThread in any running SmoothMove, so the swarm's
		// count is zeroed by hand.
		Swarm.Instance.countThread = 0;
		StopAllCoroutines ();
		transform.position = _resetPoint;
	}

	public void SaveMe (bool _isMovedSaveMe,int _saveCountMove, Vector3 _pointSaveMe) {
    StopAllCoroutines();
    transform.position = _pointSaveMe;
		this._pointSaveMe = _pointSaveMe;
	}

	protected void Move () {
		// Steps a third of boxSize toward the last point; within that distance it jumps back to
		// the first point. With boxSize 3, each turn moves 1 unit.
		if (Vector3.Distance (transform.position, points [points.Length - 1].position) > boxSize / 3f) {
			_target = transform.position + _direction * boxSize / 3f;
			StartCoroutine (SmoothMove (transform, _target, Time.deltaTime * _speedFactor));
		} else {
			transform.position = points [0].position;
		}
	}

	/// <summary>
	/// The per-frame step is fixed when the move begins from that frame's deltaTime times 25. The
	/// swarm count goes up at the start and down only if the move finishes.
	/// </summary>
	protected IEnumerator SmoothMove (Transform moving, Vector3 destination, float step) {
		Swarm.Instance.RegisterThread ();
		while (Vector3.Distance (moving.position, destination) >= 0.05) {
			moving.position = Vector3.MoveTowards (moving.position, destination, step);
			yield return null;
		}
		Swarm.Instance.DestroyThread ();
	}

	protected void OnDrawGizmos() {
		Gizmos.color = Color.red;
		if (points != null && points.Length > 1) {
			if (points[0] != null) {
				Gizmos.DrawLine (transform.position, transform.position + (points [points.Length - 1].position - points [0].position).normalized * boxSize / 3f);
			}
		}
	}
}
