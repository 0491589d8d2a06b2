/*
 * Scrolls a horizontal row of 3D level buttons by touch and turns taps on them into level
 * selections. SetPosition centers the panel on the button of the level being played and highlights
 * it. It runs on enable once DataManager exists and on each DataManager init event. Each Update
 * stores the button nearest the center marker in characterID and pulls the panel back inside fixed
 * limits when there is no drag. It then applies the touch drag and checks for a click by
 * raycasting from the pointer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Scrollview3D : MonoBehaviour
{
	public RectTransform panel;
	public GameObject[] bttn;
	public RectTransform center;
	public float itemDistance, speed;
	private float[] distance;
	private float[] distReposition;
	private bool dragging = false;
	int bttnDistance;
	int bttnLength;

	Vector3 _firstTouch = Vector3.zero;
	Vector3 current_position = Vector3.zero;
	public int characterID;
	private Vector3 cv;
	private int idCharacterPass = 0;

	void Awake () {
		_RegisterEvent ();
	}

	void Start () {
		bttnLength = bttn.Length;
		distance = new float[bttnLength];
		distReposition = new float[bttnLength];
	}
	void OnEnable () {
		if (DataManager.instance == null) {
			return;
		}
		SetPosition ();
	}
	void _RegisterEvent () {
		DataManager.initDelegate += delegate {
			SetPosition ();
		};
	}

	public void SetPosition () {
		LevelData _levelCur = DataManager.instance.GetLevelPlaying ();
		if (_levelCur == null) {
			return;
		}
		Transform child = FindObjectOfType<CreateLevelButton> ().GetButtonLevel (_levelCur).transform;
		if (child == null) {
			return;
		}

		// Subtracts the button's own and its parent's local x so the button lands at the panel
		// origin; e.g. a parent at 300 and a button at 50 give a panel x of -350.
		float newX = - child.parent.localPosition.x - child.localPosition.x;
		panel.localPosition = new Vector3 (newX, panel.localPosition.y, panel.localPosition.z);
		child.GetComponent<LevelButton> ().HightLight ();
	}

	/// <summary>
	/// notClick marks a press as a drag once the focused button has moved more than 0.2 world units
	/// from posCheck, its position when the press began.
	/// </summary>
	bool notClick = false;
	Vector3 posCheck;
	void Update () {
		for (int i = 0; i < bttn.Length; i++) {
			distReposition [i] = center.localPosition.x - bttn [i].GetComponent<RectTransform> ().localPosition.x - panel.localPosition.x;
			distance [i] = Mathf.Abs (distReposition [i]);
		}
		float minDistance = Mathf.Min (distance);
		for (int i = 0; i < bttn.Length; i++) {
			// On a tie the last equal index wins.
			if (minDistance == distance [i]) {
				characterID = i;
			}
		}

		if (!dragging) {
			FixPosition ();
		}
		_TouchMoveMobile (panel, Time.fixedDeltaTime);
		_ButtonClick ();
	}

	// limited level position
	void FixPosition () {
		// Keeps panel x minus the first button's x at or below -100, moving back up to 100 units a
		// frame; e.g. a first button at 0 and a panel at 50 reach -100 in two frames.
		if (panel.localPosition.x - bttn [0].transform.localPosition.x > -100) {
			panel.localPosition = Vector3.MoveTowards (panel.localPosition, new Vector3 (bttn [0].transform.localPosition.x - 100, panel.localPosition.y, panel.localPosition.z), 100f);
		}
		// Likewise keeps panel x plus the last button's x at or above -800.
		if (panel.localPosition.x + bttn [bttn.Length - 1].transform.localPosition.x < -800) {
			panel.localPosition = Vector3.MoveTowards (panel.localPosition, new Vector3 (-bttn [bttn.Length - 1].transform.localPosition.x - 800, panel.localPosition.y, panel.localPosition.z), 100f);
		}
	}

	void _TouchMove (RectTransform objectMove, float moveSpeed) {
		if (Input.GetMouseButtonDown (0)) {
			current_position = objectMove.localPosition;
			_firstTouch = Input.mousePosition;
			idCharacterPass = characterID;
			dragging = true;
		}
		if (Input.GetMouseButton (0) && !EventSystem.current.IsPointerOverGameObject ()) {
			Vector2 dragDelta = Input.mousePosition - _firstTouch;
			Vector3 targetPos = current_position + (Vector3.right * dragDelta.x * Time.fixedDeltaTime * speed);
			objectMove.localPosition = Vector3.SmoothDamp (objectMove.localPosition, targetPos, ref cv, Time.deltaTime * moveSpeed);
		}

		if (Input.GetMouseButtonUp (0)) {
			dragging = false;
		}
	}
	void _TouchMoveMobile (RectTransform objectMove, float moveSpeed) {
		if (Input.touchCount > 1) {
			return;
		}

		if (Input.touchCount == 0) {
			return;
		}
		Touch touch = Input.GetTouch (0);

		if (touch.phase == TouchPhase.Began) {
			current_position = objectMove.localPosition;
			_firstTouch = Input.mousePosition;
			idCharacterPass = characterID;
			dragging = true;
		}

		// Only fingerId 0 drags, and the method has already returned if more than one touch is
		// down.
		if (Input.GetTouch (0).fingerId == 0) {
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
				if (!EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId)) {
					Vector2 dragDelta = Input.mousePosition - _firstTouch;
					// Target is the start position plus the horizontal travel times fixedDeltaTime
					// times speed; SmoothDamp eases toward it with a smooth time of deltaTime
					// times moveSpeed.
					Vector3 targetPos = current_position + (Vector3.right * dragDelta.x * Time.fixedDeltaTime * speed);
					objectMove.localPosition = Vector3.SmoothDamp (objectMove.localPosition, targetPos, ref cv, Time.deltaTime * moveSpeed);

				}
			}
		}

		if (touch.phase == TouchPhase.Ended) {
			dragging = false;
		}

	}
	void _ButtonClick () {
		// A press off UI starts a possible click and records where the focused button was.
		if (Input.GetMouseButtonDown (0) && !EventSystem.current.IsPointerOverGameObject ()) {
			notClick = false;
			posCheck = bttn [characterID].transform.position;
		}
		if (Input.GetMouseButton (0) && !EventSystem.current.IsPointerOverGameObject ()) {
			float distanceEnd = Vector3.Distance (bttn [characterID].transform.position, posCheck);
			if (distanceEnd > 0.2) {
				notClick = true;
			}
		}
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		// A release off UI over a LevelButton collider clicks it, unless the panel moved far
		// enough during the press to count as a drag.
		if (Physics.Raycast (ray, out hit)) {			
			if (Input.GetMouseButtonUp (0) && !EventSystem.current.IsPointerOverGameObject ()) {
				LevelButton select = hit.collider.GetComponent<LevelButton> ();				
				if (select != null) {
					if (!notClick) {
						select.OnClick ();
					}
				}
			}
		}
	}


	/// <summary>
	/// Touch form of _ButtonClick with the same 0.2 threshold, reading the phases of touch 0, only
	/// when its fingerId is 0.
	/// </summary>
	void _ButtonClickMobile () {
		if (Input.touchCount == 0) {
			return;
		}

		if (Input.GetTouch (0).fingerId != 0) {
			return;
		}

		if (Input.GetTouch (0).phase == TouchPhase.Began && !EventSystem.current.IsPointerOverGameObject ()) {
			notClick = false;
			posCheck = bttn [characterID].transform.position;
		}
		if (Input.GetTouch (0).phase == TouchPhase.Stationary || (Input.GetTouch (0).phase == TouchPhase.Moved && !EventSystem.current.IsPointerOverGameObject ())) {
			float distanceEnd = Vector3.Distance (bttn [characterID].transform.position, posCheck);
			if (distanceEnd > 0.2) {
				notClick = true;
			}
		}
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast (ray, out hit)) {
			if (Input.GetTouch (0).phase == TouchPhase.Ended && !EventSystem.current.IsPointerOverGameObject ()) {
				LevelButton select = hit.collider.GetComponent<LevelButton> ();
				if (select != null) {
					if (!notClick) {
						select.OnClick ();
					}
				}
			}
		}


	}
}
