using UnityEngine;

public class ObjectMove : MonoBehaviour
{
	public MoveDirection moveDirection;

	public float distance;
	public float moveSpeed;

	Vector3 posFirst;
	Vector3 target;

	// Use this for initialization
	void Start ()
	{
		posFirst = transform.position;
	}

	// Re setup new archor point position
	public void RefreshArchor()
	{
		// Call this after moving the object yourself. Otherwise the loop keeps using the old end
		// points.
		posFirst = transform.position;
	}

	void Update ()
	{
		_MoveLoop ();
	}

	void _MoveLoop()
	{
		// KEEP CONST !
		if (transform.position == posFirst + _GetMoveDirection (moveDirection) * distance)
		{
			target = posFirst;
		}

		// KEEP CONST !
		if (transform.position == posFirst)
		{
			// The target is left at its default until the object starts exactly on posFirst, which
			// Start ensures.
			target = posFirst + _GetMoveDirection (moveDirection) * distance;
		}

		// move loop between two point using archor to calculate the distance
		transform.position = Vector3.MoveTowards 
			(transform.position, target, Time.deltaTime * moveSpeed);
	}

	Vector3 _GetMoveDirection (MoveDirection dir)
	{
		switch (dir)
		{
		case MoveDirection.down:
			return -transform.up;
		case MoveDirection.left:
			return -transform.right;
		case MoveDirection.up:
			return transform.up;
		case MoveDirection.right:
			return transform.right;
		default:
			return Vector3.zero;
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawLine (transform.position, 
			transform.position + _GetMoveDirection(moveDirection) * distance);
	}
}
