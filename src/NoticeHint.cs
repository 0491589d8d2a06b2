/*
 * Shows this object's Image as a delayed, bobbing hint once a game event arms it. In ShowByReplay
 * mode a replay whose count is in replayTimeToNotice may arm it. In ShowOnce mode a game start at
 * showOnceAtLevel arms it. Arming only sets _showNow, and OnEnable turns that into _Show, which
 * waits, enables the image, starts an iTween bob and toggles the camera's color drift; in
 * ShowByReplay mode it then chains into _Hide, which undoes all of it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class NoticeHint : MonoBehaviour {
	Image _hint;
	/// <summary>
	/// Set by the game event handlers in Start and read in OnEnable, so an armed hint appears only
	/// the next time this object is enabled.
	/// </summary>
	bool _showNow = false;

	public enum ShowMode{ShowByReplay, ShowOnce, None}
	float showDuration = 10;
	public ShowMode showMode = ShowMode.None;

	[Header("[ShowOnce Setting]")]
	public float showOnceAfterDuration = 0;
	public string showOnceAtLevel = "";
	[Header("[Misc]")]
	public bool isWaitForCameraControl = false;
	/// <summary>
	/// Replay counts at which ShowByReplay may arm the hint; counts 1 and 7 and any count above 10
	/// never do.
	/// </summary>
	private List<int> replayTimeToNotice = new List<int> {2,3,4,5,6,8,9,10 };
	GameManager.EventDelegate _onGameEvent;

	void Awake () {
		_hint = GetComponent<Image> ();
		_hint.enabled = false;
	}
	// Use this for initialization
	void Start () {
		if (showMode == ShowMode.ShowByReplay) {
			// The handler is kept so that OnDestroy can take it off the static event.
			GameManager.rePlayGameDelegate += _onGameEvent = delegate(string[] obj) {
				// Integer Random.Range excludes its upper bound, so this picks 0 or 1, and a
				// listed replay count arms the hint half of the time.
				if(replayTimeToNotice.Contains(Analytic.instance.Replays)){ _showNow = Random.Range(0,2) == 1; }
			};
		} else if (showMode == ShowMode.ShowOnce) {
			GameManager.startGameDelegate += _onGameEvent = delegate(string[] obj) {
				if(Analytic.instance.Level == showOnceAtLevel) {
					if(isWaitForCameraControl){
						CameraController.Instance.ToggleCameraNotifier += Hide;
					}
					_showNow = true;	
				}
			};
		}
	}

	void OnDestroy () {
		GameManager.rePlayGameDelegate -= _onGameEvent;
		GameManager.startGameDelegate -= _onGameEvent;
	}

	void OnEnable () {
		if (_showNow) {
			_ShowNotice ();
		}
	}
	void OnDisable () {
		_showNow = false;
		_hint.enabled = false;
		StopCoroutine (_Show ());
		StopCoroutine (_Hide ());
		if (isWaitForCameraControl) {
			CameraController.Instance.ToggleCameraNotifier -= Hide;
		}
	}

	public void Hide(){
		StartCoroutine (_Hide ());
	}

	void _ShowNotice () {
		StartCoroutine (_Show ());
	}
	IEnumerator _Show () {
		yield return new WaitForSeconds (showMode == ShowMode.ShowByReplay?Random.Range (3f, 5f):showOnceAfterDuration);
		_hint.enabled = true;
		iTween.MoveBy (gameObject, iTween.Hash ("y", 0.05f, "time", 0.5f, "easeType", "easeInOutQuad", "loopType", "pingPong"));
		// Disable color drift if active
		CameraController.Instance.ColorDrift (false);
		yield return new WaitForSeconds (1); // Wait for setting full effect of colordrift
		CameraController.Instance.ColorDrift (true); 	// Reset camera effect

		if (showMode == ShowMode.ShowByReplay) {
			StartCoroutine (_Hide ());
		}
	}
	IEnumerator _Hide () {
		yield return new WaitForSeconds (showMode == ShowMode.ShowByReplay?showDuration:0.5f);
		// Disable color drift if active
		CameraController.Instance.ColorDrift (false);
		yield return new WaitForSeconds (0.5f); // Wait for setting full effect of colordrift

		_hint.enabled = false;
		_showNow = false;
		// Stops this hint's bob motion only.
		iTween.Stop (gameObject);
		CameraController.Instance.ColorDrift (true); 	// Reset camera effect
		if (isWaitForCameraControl) {
			CameraController.Instance.ToggleCameraNotifier -= Hide;
		}
	}
}
