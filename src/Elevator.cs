/*
 * Adds elevator behaviour to a Mover. Init moves the elevator's mesh, renderer and collider onto a
 * generated child, so the child can bounce while the parent moves. Init also records the start,
 * reset and save-me positions, shifting the start along an Interactive's direction when one is
 * attached. EndTurnProcess responds to game-key messages: reset, save, save-me, and a move at each
 * turn end for turn-based elevators. On moves the elevator at once unless it is turn-based, then
 * starts a decaying bounce of child 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Elevator : Mover
{
    public bool isTurnBase;
    /// <summary>
    /// Names the child made in _GenChildrenObject. Inside this class, name refers to this constant,
    /// not to the GameObject's name.
    /// </summary>
    public const string name = "ELEVATOR";
    float MaxFeedbackHeight = 3;
    float MinFeedbackHeight = 1;
    public override void Init()
    {
        if (isTurnBase)
        {
            // Init doubles speedMove each time it runs, so two calls quadruple it.
            speedMove = speedMove*2;
        }
        // _Oscillate moves GetChild(0). That is the generated child only if the elevator had no
        // children before this call.
        _GenChildrenObject();
        _startPosition = transform.localPosition;
        if(GetComponent<Interactive>()!=null){
            // Offset is direction * boxSize / 3 * countMove. For example, direction up, boxSize 3
            // and countMove 2 give +2 on y.
            _startPosition += GetComponent<Interactive>().GetDirection()*boxSize/3 * countMove;
        }
        // The reset and save-me points take the unshifted local position, unlike _startPosition.
        _resetPoint = transform.localPosition;
        _pointSaveMe = transform.localPosition;
    }

    protected override void EndTurnProcess(string message)
    {
        if (message == GameKey.RESET)
        {
            Reset();
        }
        // The turn-end message is the two keys concatenated.
        if (isTurnBase && message == (GameKey.TURN_BASE + GameKey.TURN_END))
        {
            Move();
        }
        if (message == GameKey.SAVE_TRANSFORM)
        {
            SaveTransform();
        }
        if (message == GameKey.SAVE_ME)
        {
            SaveMe(_isMovedSaveMe, _saveCountMove, _pointSaveMe);
        }
    }

    public virtual void On(float height)
    {
        if (!isTurnBase)
        {
            Move();
        }
        StartCoroutine(_Oscillate(Time.deltaTime * 2, height));
    }

    IEnumerator _Oscillate(float time, float height)
    {
        var angle = 0.0f;
        var currTime = 1f;
        // Only two amplitudes exist: any height above 3 becomes 3, and anything else, even 2.5,
        // becomes 1.
        if (height > MaxFeedbackHeight)
        {
            height = MaxFeedbackHeight;
        }
        else
        {
            height = MinFeedbackHeight;
        }
        // currTime falls from 1 to below 0 over about a second, shrinking the amplitude linearly.
        // angle advances 0.3 rad per frame whatever the frame time, so one sine period takes about
        // 21 frames.
        while (currTime >= 0)
        {
            currTime -= Time.deltaTime;
            angle += 0.3f;
            transform.GetChild(0).localPosition = new Vector3(0, -currTime * Mathf.Sin(angle) * height, 0);
            yield return null;
        }
    }

    void _GenChildrenObject()//for easy move
    {
        // Needs a MeshRenderer and a MeshFilter on this object. Any Collider type is removed and
        // replaced by a MeshCollider on the child that uses the same mesh.
        MeshRenderer meshElevator = GetComponent<MeshRenderer>();
        Collider boxColliderElevator = GetComponent<Collider>();
        MeshFilter meshFilterElevator = GetComponent<MeshFilter>();

        GameObject gameObjectElevator = new GameObject(name);
        gameObjectElevator.transform.parent = transform;
        gameObjectElevator.transform.localPosition = Vector3.zero;
        gameObjectElevator.transform.localRotation = Quaternion.Euler(Vector3.zero);

        MeshRenderer childRenderer = gameObjectElevator.AddComponent<MeshRenderer>();
        MeshFilter childMeshFilter = gameObjectElevator.AddComponent<MeshFilter>();
        MeshCollider childCollider = gameObjectElevator.AddComponent<MeshCollider>();

        childRenderer.material = meshElevator.material;
        childMeshFilter.mesh = meshFilterElevator.mesh;
        childCollider.sharedMesh = meshFilterElevator.mesh;

        // The parent's renderer, collider and filter are destroyed after being copied, leaving
        // only the child to draw and collide.
        Destroy(meshElevator);
        Destroy(boxColliderElevator);
        Destroy(meshFilterElevator);
    }
}
