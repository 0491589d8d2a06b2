/*
 * Switches between menu, in-game, shop, about, purchase and result panels, mostly behind a black
 * fade. A screen change goes through a queue: public methods add a private callback to _showUI and
 * call Fade. _DoFade darkens the fade image over half a second, runs and clears the queued
 * callbacks at full black, then clears the image over another half second. Start subscribes to
 * GameManager, PlayerControl and Purchaser events, which refresh the coin texts and show the win
 * or lose tables after a short delay. Small overlays such as options and purchase open and close
 * directly with a click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// Handle UI and UX
/// </summary>
public class UIManager : MonoBehaviour
{
	public static UIManager instance;

	// TABLE IN GAME
	public GameObject inGame;
	public GameObject rotationCamera;
	public GameObject main;
	public GameObject gameOverTable;
	public GameObject winTable;
	public GameObject aboutTable;
	public GameObject shop;
	public GameObject optionTable;
	public GameObject purchaseTable;
	public GameObject purchaseHintTable;
	public GameObject buttonsBottom;
	public GameObject coinText;

	public GameObject unlockCharacterUI;

	public Transform contentInventory;
	public GameObject itemInventory;

	//########################################################
	// COIN SHOP IN GAME
	//########################################################
	public Text[] coinTexts;

	//########################################################
	// BUTTON ABOUT
	//########################################################
	public Text reviewText;
	public Image reviewProcess;

	delegate void ShowUI();
	ShowUI _showUI;

	//########################################################
	// ROTATION CAMERA
	//########################################################
	private Image _rotationCameraCompass;

	public Image fade;

	private bool fading = false;

	public Notifier QuitInGameNotifier;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		try
		{
			// Any failure, such as no object named DebugButton or no Button on it, is swallowed,
			// so Init still runs.
			GameObject.Find ("DebugButton").GetComponent<Button>().onClick.AddListener (delegate
			{
				Swarm.Instance.EnableDebugMode();
			});
		}
		catch { }

		Init ();
		RegisterEvent();
	}

	void RegisterEvent()
	{
		GameManager.startGameDelegate += delegate(string[] a) 
		{
			UpdateCoin(DataManager.instance.GetCoin());
		};

		// Replay refreshes the coins and fades back into play; save-me only fades back and leaves
		// the coin texts as they are.
		GameManager.rePlayGameDelegate += delegate(string[] a) 
		{
			UpdateCoin(DataManager.instance.GetCoin());
			GamePlay();
		};

		GameManager.saveMeGameDelegate += delegate(string[] a) 
		{
			GamePlay();
		};

		GameManager.loseGameDelegate += delegate(string[] a) 
		{
			// Lose only starts a coroutine, so the coins update at once, before the table appears.
			Lose ();
			UpdateCoin(DataManager.instance.GetCoin());
		};

		GameManager.winGameDelegate += delegate(string[] a) 
		{
			Win();
		};

		PlayerControl.dieEvent += delegate 
		{
			SetUIInGame(false);
		};

		Purchaser.buySaveMeComplete += delegate 
		{
			// After a save-me purchase, the purchase table closes and play resumes through
			// GameManager's coin save-me.
			PurchaseBack();
			GameManager.Instance.SaveMeOfCoin();
		};
	}

	void Init()
	{
		aboutTable.GetComponent<MailFeedback>().ReLoad();

		// The compass Image is expected on the first child of rotationCamera.
		_rotationCameraCompass = rotationCamera.transform.GetChild(0).GetComponent<Image>();
	}

	public void SetCompassRaycast(bool active)
	{
		_rotationCameraCompass.raycastTarget = active;
	}

	public void Lose ()
	{
		StartCoroutine(DelayLose());
	}

	IEnumerator DelayLose ()
	{
		SetUIInGame(false);
		// The panel hides at once, the capture shows after 0.15 s and the table after a further
		// 0.7 s, about 0.85 s in all.
		yield return new WaitForSeconds(0.15f);
		FindObjectOfType<SnapshotShare>().ShowCapture(false);
		yield return new WaitForSeconds(0.7f);
		gameOverTable.SetActive(true);
	}

	public void Win()
	{
		StartCoroutine(DelayWin());
		SoundManager.instance.PlayVictory();
	}

	IEnumerator DelayWin()
	{
		SetUIInGame(false);
		yield return new WaitForSeconds(0.15f);
		FindObjectOfType<SnapshotShare>().ShowCapture(false);
		yield return new WaitForSeconds(0.7f);
		winTable.SetActive(true);
	}

	// RUN THIS WHEN PLAY BUTTON ON CLICK
	public void StartGame()
	{
		// The callback is queued here and runs only when the fade reaches full black.
		_showUI += _StartGame;
		Fade ();
	}

	void _StartGame()
	{
		GameManager.Instance.StartGame ();
		ActiveMain (false);
		SetUIInGame(true);
		shop.SetActive(false);
	}

	// RUN THIS WHEN RESUME BUTTON ON CLICK
	// OR RUN WHEN QUIT AND PLAY AGAIN
	public void GamePlay()
	{
		_showUI += _GamePlay;
		Fade();
	}

	void _GamePlay()
	{
		SetUIInGame(true);
		gameOverTable.SetActive(false);
		ActiveMain (false);
		winTable.SetActive (false);
	}

	public void UpdateCoin(int coin)
	{
		foreach (Text obj in coinTexts)
		{
			obj.text = coin.ToString ();
			StartCoroutine(AnimationTextScale(obj));
		}
	}

	// ANIMATION SCALE WHEN UPDATE COIN TEXT
	public IEnumerator AnimationTextScale (Text obj)
	{
		obj.resizeTextForBestFit = true;

		// Waits five times the current frame's delta, about 0.083 s at 60 fps.
		yield return new WaitForSeconds (Time.deltaTime * 5f);

		obj.resizeTextForBestFit = false;
	}

	public void ShowInventory(List<string> items)
	{
		// Delete all childs
		for (int i = 0; i < contentInventory.childCount; i++)
		{
			// Destroy takes effect at the end of the frame, so childCount stays the same while
			// this loop runs.
			Destroy (contentInventory.GetChild (i).gameObject);
		}

		// Spawn new list items
		for (int i = 0; i < items.Count; i ++)
		{
			GameObject newItem = Instantiate (itemInventory);
			// Only the number of items is used; the strings are not applied to the spawned rows.
			newItem.transform.SetParent (contentInventory);
			newItem.transform.localScale = Vector3.one;
		}
	}

	public void Exit(bool forced = false)
	{
		if (!forced)
		{
			// Unless forced, leaving is refused while the controller is locked, for example while
			// a Mover travels, or while the player falls.
			if (PlayerState.isLockController || PlayerControl.Instance.IsFalling)
			{
				Debug.Log ("[BackToHome] Skipped !");
				return;
			}
		}
		
		Analytic.instance.BackActionLog ();

		_showUI += _Exit;
		Fade ();

		// The notifier fires at once, before the fade reaches black.
		if (QuitInGameNotifier != null)
		{
			QuitInGameNotifier.Invoke();
		}
	}

	void _Exit()
	{
		ActiveMain (true);
		GameManager.Instance.ClearData ();
		GameManager.Instance.SetState (GameState.None);
		SetUIInGame(false);
		gameOverTable.SetActive(false);
		winTable.SetActive (false);
		LevelManager.Instance.ResetLight ();
	}

	public void About()
	{
		_showUI += _About;
		Fade ();
	}

	void _About()
	{
		ActiveMain (false);
		purchaseTable.SetActive (false);
		aboutTable.SetActive (true);
	}

	public void BackAbout()
	{
		_showUI += _BackAbout;
		Fade ();
	}

	void _BackAbout()
	{
		ActiveMain (true);
		aboutTable.SetActive (false);
	}

	public void SetUIInGame(bool active)
	{
		inGame.SetActive (active);
		rotationCamera.SetActive (active);
		coinText.SetActive (active);
		// The result tables are hidden whether active is true or false.
		gameOverTable.SetActive(false);
		winTable.SetActive (false);
	}

	void Fade()
	{
		StartCoroutine(_DoFade(fade, _showUI, 0.5f, 0.5f));
	}

	IEnumerator _DoFade(Image image, ShowUI action,float timeIn, float timeOut)
	{
		// A call made while a fade runs ends at once; its callback waits in _showUI.
		if (!fading)
		{
			try
			{
				// The shown image blocks raycasts, so buttons cannot be clicked during the fade.
				image.gameObject.SetActive(true);
				image.raycastTarget = true;
				_SoundPick();
			}
			catch { }
			
			fading = true;
			float _timeOut = timeOut;
			float _timeIn = 0f;

			while (_timeIn < timeIn)
			{
				_timeIn += Time.deltaTime;
				// The clamp makes the last fade-in frame reach full opacity exactly.
				if (_timeIn > timeIn)
				{
					_timeIn = timeIn;
				}
				// Alpha rises linearly: with timeIn 0.5, it is 127 at 0.25 s.
				byte value = (byte)((_timeIn / timeIn) * 255);
				image.color = new Color32 (0, 0, 0, value);
				yield return null;
			}

			// The screens are swapped here, at full black, so the change is never seen. The queue is
			// read now, so a callback added during the fade-in runs too.
			action = _showUI;
			_showUI = null;
			action();
			while(_timeOut > 0f)
			{
				_timeOut -= Time.deltaTime;
				if (_timeOut < 0f)
				{
					_timeOut = 0f;
				}
				// Alpha falls linearly from 255 back to 0 over timeOut.
				byte value = (byte)((_timeOut / timeOut) * 255);
				image.color = new Color32 (0, 0, 0, value);
				yield return null;
			}
			// _DoFade ignores new calls until fading goes false, so anything added during the
			// fade-out gets a fade of its own.
			image.gameObject.SetActive(false);
			image.raycastTarget = false;
			fading = false;
			// Callbacks queued during the fade-out start a new fade here.
			if (_showUI != null)
				Fade();
		}
	}

	public void OpenShop ()
	{
		_showUI += _OpenShop;
		Fade ();
	}

	void _OpenShop()
	{
		coinText.SetActive (true);
		ActiveMain (false);
		shop.SetActive (true);
	}

	public void ActiveMain (bool active)
	{
		main.SetActive (active);
		buttonsBottom.SetActive(active);
		
		if (active)
		{
			// Showing the main menu also resets the level lighting.
			LevelManager.Instance.ResetLight ();
		}
	}

	public void OptionButton ()
	{
		optionTable.SetActive (true);
		_SoundPick();
	}

	public void ShopBack()
	{
		_showUI += _ShopBack;
		Fade ();
	}

	void _ShopBack()
	{
		ActiveMain (true);
		shop.SetActive (false);
		coinText.SetActive (false);
	}

	public void OptionBack()
	{
		optionTable.SetActive (false);
		_SoundPick();
	}

	public void PurchaseHintButton ()
	{
		purchaseHintTable.SetActive (true);
		_SoundPick();
	}

	public void PurchaseCoinButton ()
	{
		purchaseTable.SetActive (true);
		_SoundPick();
	}

	public void PurchaseBack()
	{
		purchaseTable.SetActive (false);
		_SoundPick();
	}

	public void PurchaseHintBack()
	{
		purchaseHintTable.SetActive (false);
		_SoundPick();
	}

	public void UnlockCharacter(string idCharacter)
	{
		GameObject unlockUI = Instantiate(unlockCharacterUI, Vector3.zero, unlockCharacterUI.transform.rotation);
		// SetParent keeps the world position by default, so position, rotation and scale are reset
		// below to sit at the canvas centre.
		unlockUI.transform.SetParent(FindObjectOfType<Canvas>().transform);
		unlockUI.transform.localPosition = Vector3.zero;
		unlockUI.transform.localEulerAngles = Vector3.zero;
		unlockUI.transform.localScale = Vector3.one;

		unlockUI.GetComponent<UnlockCharacterUI>().Unlock(idCharacter);
	}

	public void LinkFaceBook()
	{
		Application.OpenURL("https://www.facebook.com/examplestudiogame");
		// Each link also logs which one was chosen to Analytic.
		Analytic.instance.FeedbackLog("Facebook");
	}

	public void LinkTweet()
	{
		Application.OpenURL("https://twitter.com/examplestudiogame");
		Analytic.instance.FeedbackLog("Twitter");

	}

	public void LinkStore()
	{
		// Android opens one store page; every other platform opens the other.
		string storeURL = Application.platform == RuntimePlatform.Android ? 
			"https://play.google.com/store/apps/details?id=com.example.game" :
			"https://itunes.apple.com/us/app/example-game/idAPP_STORE_ID?ls=1&mt=8";
		Application.OpenURL(storeURL);
	}

	void _SoundPick()
	{
		SoundManager.instance.PlayButtonClick();
	}
}
