/*
 * Builds a horizontal carousel of 3D character models for the character shop and snaps the one
 * nearest the center marker into focus. SetUI instantiates an item for each listed character, lays
 * the items out itemDistance apart and gives each a tinted overlay copy. Each Update finds the
 * item closest to center and spins and enlarges it. It then either lets a touch drag move the
 * panel or eases the panel back so that item sits at center. LoadUI refreshes the buttons,
 * overlays and name for the focused item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ScrollRectSnap_CS : MonoBehaviour
{
	/// <summary>
	/// Index into characters of the item nearest center; it is static, so every instance shares it
	/// and it keeps its value across enables.
	/// </summary>
	public static int selectedCharacterID = 0;

	public GameObject playButton, unlockButton;
	public Text nameCharacter;
	public RectTransform panel;
	public List<GameObject> characters;
	public RectTransform center;
	public float itemDistance, speed;
	/// <summary>
	/// Signed and absolute x offset of each item from center, both sized in SetUI to the item
	/// count.
	/// </summary>
	private float[] distance;
	private float[] distReposition;
	private bool dragging = false;
	int bttnDistance;
	int characterModelsCount;
	Vector3 _firstTouch = Vector3.zero;
	Vector3 current_position = Vector3.zero;
	private Vector3 cv;
	bool isUnlocking;

	int idCharacterPass = 0;
	Text _unlockText;
	CharacterShop _characterShop;
	PurchaseData purchaseData;
	/// <summary>
	/// Lerp factor for snapping. It grows by fixedDeltaTime each frame without a drag and is reset
	/// to 0 on release, so the snap starts gently and lands once the factor reaches 1.
	/// </summary>
	float _timeFixPos = 0;
	CharacterShop.EventShop _onUnlockComplete;
	void OnEnable () {
		DataManager.updateReferences += LoadUI;
		// On re-enable, items are rebuilt only after Start has found the shop, since OnDisable
		// destroyed the old ones.
		if (characters != null && _characterShop != null) {
			SetUI (_characterShop.characters);
		}
		ShowCharacterSelected (PlayerPrefs.GetString(GameKey.CHARACTERS_SELECTED_KEY));
	}
	void Start () {
		if (_characterShop == null) {
			_characterShop = FindObjectOfType<CharacterShop> ();
		}
		_unlockText = unlockButton.transform.GetChild (0).GetComponent<Text> ();
		SetUI (_characterShop.characters);
		RegisterEvent ();
		purchaseData = FileData.LoadFile<PurchaseData> (DataManager.PURCHASE_DATA);
	}

	void RegisterEvent () {
		CharacterShop.unlockComplete += _onUnlockComplete = () => {
			// The first callback sets isUnlocking so that drag and release skip LoadUI. The second
			// clears it, then spawns the unlock effect, plays the sound and refreshes the UI.
			StartCoroutine (AnimationScript.Shake (characters [selectedCharacterID].transform, 10, 1, () => {
				isUnlocking = true;
			}, () => {
				isUnlocking = false;
				Instantiate (EffectManager.Instance.effectUnlock, characters [selectedCharacterID].transform.position, transform.rotation);
				SoundManager.instance.PlayUnlock();
				LoadUI ();
			}));
		};
	}
	void _AddCharacterItem (int i,List<Character> _characters) {
		GameObject item = Instantiate (_characters [i].character, panel.transform.position, _characters [i].character.transform.rotation);
		item.AddComponent<RectTransform>();
		// CharacterUI.info links the spawned model back to its Character; GetCharacterWithIndex
		// and GetIndexWithID read it from there.
		item.AddComponent<CharacterUI>().info = _characters [i];
		characters.Add (item);
		item.transform.SetParent (panel.transform);
		item.transform.localScale = Vector3.one;
		item.name = _characters [i].name;
	}
	public void SetUI (List<Character> _characters) {
		characters = new List<GameObject> ();

		for (int i = 0; i < _characters.Count; i++) {
			// A level-unlock character is listed only if it is already unlocked, so item indices
			// can differ from indices in the shop's list.
			if (_characters [i].typeExchange == TypeExchange.UnLockLevel) {
				if (DataManager.instance.CheckUnlockCharacter (_characters [i].keyStore)) {
					_AddCharacterItem (i,_characters);
				}
			} else {
				_AddCharacterItem (i,_characters);
			}
		}
		characterModelsCount = characters.Count;
		distance = new float[characterModelsCount];
		distReposition = new float[characterModelsCount];
		SetPositionItem (characters);
		LoadUI ();
	}


	void SetPositionItem (List<GameObject> items) {
		for (int i = 0; i < items.Count; i++) {			
			// Item i sits i*itemDistance right of center; e.g. with itemDistance 200, item 3 is at
			// center.x+600, and a panel x of -600 brings its offset in Update to 0.
			items [i].transform.localPosition = new Vector3 (center.localPosition.x + (i * itemDistance), center.localPosition.y, center.localPosition.z);
			// The copy is scaled to 1.2 with an additive grey tint; LoadUI shows each item's first
			// child only for locked characters.
			GameObject overlay = Instantiate (items [i], Vector3.zero, items [i].transform.rotation);
			overlay.transform.SetParent (items [i].transform);

			overlay.transform.localPosition = Vector3.zero;
			overlay.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
			overlay.GetComponent<MeshRenderer> ().material = new Material (Shader.Find ("Particles/Additive"));
			overlay.GetComponent<MeshRenderer> ().material.SetColor ("_TintColor", new Color32 (25, 25, 25, 100));
		}
	}

	void Update () {
		if (characters == null || characters.Count == 0) {
			return;
		}
		if (panel.childCount == 0) {
			return;
		}
		for (int i = 0; i < characters.Count; i++) {
			distReposition [i] = center.localPosition.x - characters [i].transform.localPosition.x - panel.localPosition.x;
			distance [i] = Mathf.Abs (distReposition [i]);
		}
		// On a tie the last equal index wins, since each match overwrites selectedCharacterID.
		float minDistance = Mathf.Min (distance);
		for (int i = 0; i < characters.Count; i++) {
			if (minDistance == distance [i]) {
				selectedCharacterID = i;
				float _curSpeed = Time.deltaTime * 50f;
				characters [i].transform.localEulerAngles = new Vector3 (-45, characters [i].transform.localEulerAngles.y + _curSpeed, 0);
				characters [i].transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
				
			} else {
				characters [i].transform.localEulerAngles = new Vector3 (-45, -45, 0);
				characters [i].transform.localScale = Vector3.one;
			}

		}
		if (!dragging) {
			// The snap target is the panel x that centers the selected item, the negative of its
			// layout offset.
			LerpToBttn (-selectedCharacterID * itemDistance);
		}
		_TouchMoveMobile (panel, Time.fixedDeltaTime);
	}

	void LerpToBttn (float position) {
		_timeFixPos += Time.fixedDeltaTime;
		float newX = Mathf.Lerp (panel.localPosition.x, position, _timeFixPos);
		panel.localPosition = new Vector3 (newX, panel.localPosition.y, panel.localPosition.z);
	}

	void _TouchMove (RectTransform objectMove, float moveSpeed) {
		if (Input.GetMouseButtonDown (0)) {
			current_position = objectMove.localPosition;
			_firstTouch = Input.mousePosition;
			idCharacterPass = selectedCharacterID;
			dragging = true;
		}
		if (Input.GetMouseButton (0) && !EventSystem.current.IsPointerOverGameObject ()) {
			Vector2 dragDelta = Input.mousePosition - _firstTouch;
			Vector3 targetPos = current_position + (Vector3.right * dragDelta.x * Time.fixedDeltaTime * speed);
			objectMove.localPosition = Vector3.SmoothDamp (objectMove.localPosition, targetPos, ref cv, Time.deltaTime * moveSpeed);
			if (idCharacterPass != selectedCharacterID) {
				if (!isUnlocking) {
					LoadUI ();
				}
				idCharacterPass = selectedCharacterID;
			}
		}

		if (Input.GetMouseButtonUp (0)) {
			dragging = false;
			_timeFixPos = 0;
			if (!isUnlocking) {
				LoadUI ();
			}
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
			idCharacterPass = selectedCharacterID;
			dragging = true;
		}

		// Only the touch with fingerId 0 drags, and the method has already returned if more than
		// one touch is down.
		if (Input.GetTouch (0).fingerId == 0) {
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
				if (!EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId)) {
					Vector2 dragDelta = Input.mousePosition - _firstTouch;
					// Target is the start position plus the horizontal travel times fixedDeltaTime
					// times speed; e.g. 100 px with speed 10 and fixedDeltaTime 0.02 moves it 20
					// units.
					Vector3 targetPos = current_position + (Vector3.right * dragDelta.x * Time.fixedDeltaTime * speed);
					objectMove.localPosition = Vector3.SmoothDamp (objectMove.localPosition, targetPos, ref cv, Time.deltaTime * moveSpeed);

					// LoadUI runs only when the focused item changes during the drag, not on every
					// frame.
					if (idCharacterPass != selectedCharacterID) {
						if (!isUnlocking) {
							LoadUI ();
						}
						idCharacterPass = selectedCharacterID;
					}
				}
			}
		}

		// Release clears dragging and restarts the snap factor at 0, so Update then eases the
		// panel onto the focused item.
		if (touch.phase == TouchPhase.Ended) {
			dragging = false;
			_timeFixPos = 0;
			if (!isUnlocking) {
				LoadUI ();
			}
		}


	}
	public void LoadUI () {
		if (characters == null || characters.Count == 0) {
			return;
		}
		// Unlocked characters get the play button. Locked ones get the unlock button, whose label
		// depends on how the character is unlocked.
		if (DataManager.instance.CheckUnlockCharacter (GetCharacterWithIndex (selectedCharacterID).keyStore)) {
			playButton.SetActive (true);
			unlockButton.SetActive (false);
		} else {
			playButton.SetActive (false);
			unlockButton.SetActive (true);
			switch (GetCharacterWithIndex (selectedCharacterID).typeExchange) {

					case TypeExchange.Coin:
						_unlockText.text = GetCharacterWithIndex (selectedCharacterID).infinitePrice + " coin";
						break;
					case TypeExchange.Money:							
						print ("[ScrollRectSnap] We no longer sell IAP Skin.");
						break;
					case TypeExchange.ShareFaceBook:	
						_unlockText.text = "Like Facebook";
						break;
					case TypeExchange.ShareTwitter:
						_unlockText.text = "Follow Twitter";
						break;
			}
		}

		for (int i = 0; i < characters.Count; i++) {
			if (DataManager.instance.CheckUnlockCharacter (GetCharacterWithIndex (i).keyStore)) {
				// Unlocked models get a white material color and their overlay hidden; locked
				// models show it.
				characters [i].GetComponent<MeshRenderer> ().material.color = Color.white;
				characters [i].transform.GetChild (0).gameObject.SetActive (false);
			} else {
				characters [i].transform.GetChild (0).gameObject.SetActive (true);
			}
		}
		nameCharacter.text = characters [selectedCharacterID].name;
	}

	public void ShowCharacterSelected (string id) {	
		print (string.Format("[ScrollRectSnap] Show {0}",id));
		selectedCharacterID = GetIndexWithID (id);
		// Jumps straight to the item with no easing; an unknown id falls back to index 0 through
		// GetIndexWithID.
		panel.localPosition = new Vector3 (-selectedCharacterID * itemDistance, panel.localPosition.y, panel.localPosition.z);
		LoadUI ();
	}

	public void SaveCharacterSelected () {
		string id = characters [selectedCharacterID].GetComponent<CharacterUI> ().info.keyStore;
		DataManager.instance.SetStringData (GameKey.CHARACTERS_SELECTED_KEY, id);
	}

	void OnDestroy () {
		CharacterShop.unlockComplete -= _onUnlockComplete;
	}

	/// <summary>
	/// Matches keyStore ignoring case and returns 0 when nothing matches, so the first item is then
	/// chosen.
	/// </summary>
	public int GetIndexWithID (string id) {
		for (int i = 0; i < characters.Count; i++) {
			if (characters [i].GetComponent<CharacterUI> ().info.keyStore.ToLower () == id.ToLower ()) {
				return i;
			}
		}
		return 0;
	}
	public Character GetCharacterWithIndex (int index) {
		return characters [index].GetComponent<CharacterUI> ().info;
	}

	void OnDisable () {
		// LoadUI follows the data while the picker is enabled; OnEnable adds it again.
		DataManager.updateReferences -= LoadUI;
		// Destroys every item so that OnEnable and SetUI rebuild them from the current unlock
		// data.
		foreach (Transform child in panel) {
			Destroy (child.gameObject);
		}
	}
}
