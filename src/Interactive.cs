/*
 * An Elevator that moves once when its linked trigger fires. EndTurnProcess handles reset, save
 * and save-me messages to restore or save positions. On the message carrying iTrigger's instance
 * ID, it moves the block, draws a vertical yellow line for about three seconds and tints the mesh
 * from white to yellow. The _isMoved flag keeps the offset from being applied twice.
 */
using System.Collections;
using UnityEngine;

public class Interactive : Elevator
{
    public GameObject iTrigger;

    public override void Init()
    {
        // Start, reset and save-me points all begin at the current local position.
        _startPosition = transform.localPosition;
        _resetPoint = transform.localPosition;
        _pointSaveMe = transform.localPosition;
    }

    protected override void EndTurnProcess(string message)
    {
        if (message == GameKey.RESET)
        {
            Reset();
            if (this.GetComponent<LineRenderer>() != null)
                this.GetComponent<LineRenderer>().enabled = false;
            GetComponent<MeshRenderer>().material.color = Color.white;
        }

        if (message == GameKey.SAVE_TRANSFORM)
        {
            SaveTransform();
        }

        if (message == GameKey.SAVE_ME)
        {
            SaveMe(_isMovedSaveMe, _saveCountMove, _pointSaveMe);
        }

        // Without a linked trigger, only the shared messages above are handled.
        if (iTrigger == null)
            return;

        // Matches the ID that ITrigger.Active appends, taken from the same GameObject.
        if (message == GameKey.TURN_TRIGGER + iTrigger.GetInstanceID())
            _DoWork();
    }

    private void _DoWork()
    {
        Move();
        StartCoroutine(_ShowLine());
        StartCoroutine(AnimationScript.ChangeColor(GetComponent<MeshRenderer>(),
                                    Color.white,
                                    Color.yellow, 3));
    }

    protected override void Move()
    {
        _startPosition = transform.localPosition;
        if (!_isMoved)
        {
            // E.g. boxSize 3 and countMove 2 move the block 2 units along GetDirection.
            _startPosition += GetDirection() * boxSize / 3 * countMove;
            CameraFollow.Instance.Shake();
            _isMoved = true;
        }

        // _DoWork starts the line and colour coroutines after this call, so this stop does not
        // cancel them.
        StopAllCoroutines();
        StartCoroutine(SmoothMove(transform, _startPosition, Time.deltaTime * speedMove));
    }

    private IEnumerator _ShowLine()
    {
        LineRenderer line = this.GetComponent<LineRenderer>();
        if (line == null)
        {
            // Created once on first use and re-enabled after that.
            line = gameObject.AddComponent<LineRenderer>();
            line.sortingOrder = 1;
            line.material = new Material(Shader.Find("Sprites/Default"));
            line.material.color = new Color32(255, 255, 0, 150);
            line.widthMultiplier = 0.3f;
        }
        else
        {
            line.enabled = true;
        }
        float time = 3f;
        while (time >= 0f)
        {
            time -= Time.deltaTime;
            line.SetPosition(0, transform.position);
            // The end point is 1000 units straight up.
            line.SetPosition(1, new Vector3(transform.position.x, transform.position.y + 1000, transform.position.z)); yield return null;
        }
        line.enabled = false;
    }

    /// <summary>
    /// The empty override means the base On behaviour does not run for this type.
    /// </summary>
    public override void On(float height)
    {
        //Inherited method, don't modify code here
    }
}
