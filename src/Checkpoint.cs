/*
 * Marks a level checkpoint with a spinning guide pointer and reports its order ID the first time
 * the player enters it. Start takes the ground sprite from child 0 and the pointer mesh and
 * rotator from child 1, and hides them at zero alpha. HintSystem assigns orderID and
 * PlayerReached, and later calls Show to fade the pointer in. On first player contact the pointer
 * fades out and is disabled after FadeDuration. Reset clears the passed and shown flags.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// This is attached to checkpoint prefab for
/// event connecting, and make the player pass one
/// checkpoint only once
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class Checkpoint : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until HintSystem.ReloadHint numbers the checkpoints.
    /// </summary>
    public int orderID = -1;
    private bool _isPassed = false;
    private bool _isShown = false;


    public SendID PlayerReached;

    private readonly string PLAYER_TAG = "Player";
    public readonly float FadeDuration = 3;

    /// <summary>
    /// Child 0: Texture ground
    /// Child 1: Mesh + Material
    /// </summary>
    private ObjectRotation _rotator;

    private MeshRenderer _guidePointer;
    private SpriteRenderer _guidePointerGround;

    private string _levelInfo;

    public bool IsShown { get { return _isShown; } }
    public bool IsPassed { get { return _isPassed; } }

    void Awake()
    {
        gameObject.tag = GameKey.CHECKPOINT_TAG;
    }

    // Use this for initialization
    void Start()
    {
        _rotator = gameObject.transform.GetChild(1).GetComponent<ObjectRotation>();
        _guidePointer = gameObject.transform.GetChild(1).GetComponent<MeshRenderer>();
        _guidePointerGround = gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>();

        Material mat = _guidePointer.material;
        // White at zero alpha, so _FadeIn starts from invisible.
        Color c = new Color(1, 1, 1, 0);
        _guidePointerGround.color = c;
        mat.color = c;
        _rotator.enabled = _guidePointerGround.enabled = _guidePointer.enabled = false;

        _levelInfo = Analytic.instance.Level;
    }

    void OnTriggerEnter(Collider coll)
    {
        // _isPassed makes this fire once until Reset clears it.
        if (!IsPassed && coll.gameObject.CompareTag(PLAYER_TAG))
        {
            this._isPassed = true;
            _rotator.enabled = false;

            StartCoroutine(_FadeOut());
            // Runs alongside the fade and forces alpha to zero and the renderers off after
            // FadeDuration, even if the fade has not reached zero.
            StartCoroutine(_HideAfter(FadeDuration));

            if (PlayerReached != null)
                PlayerReached.Invoke(orderID);
        }
    }

    void OnDestroy()
    {
        PlayerReached = null;
        StopAllCoroutines();
    }

    private IEnumerator _HideAfter(float time)
    {
        yield return new WaitForSeconds(time);
        _guidePointer.material.color = _guidePointerGround.color = new Color(0, 0, 0, 0);
        _guidePointer.enabled = _guidePointerGround.enabled = false;
        // Also ends _FadeOut and any _FadeIn still running on this component.
        StopAllCoroutines();
    }

    private IEnumerator _FadeOut()
    {
        float startTime = Time.time;
        while (_guidePointer.material.color.a > 0)
        {
            // Eases from the current alpha each frame with t = elapsed/FadeDuration. SmoothStep
            // clamps t, so after 3 s it returns 0 and the loop ends.
            _guidePointer.material.color = new Color(1f, 1f, 1f,
                                                    Mathf.SmoothStep(_guidePointer.material.color.a, 0f, (Time.time - startTime) / FadeDuration)
                                                    );

            _guidePointerGround.color = _guidePointer.material.color;
            yield return null;
        }
    }

    private IEnumerator _FadeIn()
    {
        float startTime = Time.time;
        while (_guidePointer.material.color.a < 1)
        {
            _guidePointer.material.color = new Color(1f, 1f, 1f,
                    Mathf.SmoothStep(_guidePointer.material.color.a, 1f, (Time.time - startTime) / FadeDuration));

            _guidePointerGround.color = _guidePointer.material.color;

            yield return null;
        }
    }


    #region HintInterface

    public void Reset()
    {
        // Only flags and rotation are reset; renderers and alpha are left as they are.
        _rotator.enabled = this._isPassed = this._isShown = false;
    }

    public void Show()
    {
        // _isShown is what lets HintSystem reveal the next hint when the player reaches this
        // checkpoint.
        _guidePointerGround.enabled = _guidePointer.enabled = _rotator.enabled = this._isShown = true;
        StartCoroutine(_FadeIn());
    }

    #endregion


}
