using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays the saved-revive count, refreshed on enable and whenever DataManager raises
/// updateReferences.
/// </summary>
public class SaveMe : MonoBehaviour {
	public Text saveMe;

	void Awake () {
		_RegisterEvent ();
	}

	void OnEnable () {
		saveMe.text = DataManager.instance.GetSaveMe ().ToString ();
	}

	void _RegisterEvent () {
		// Anonymous delegate that is never removed; it keeps writing to this Text even while the
		// object is disabled.
		DataManager.updateReferences += delegate {
			saveMe.text = DataManager.instance.GetSaveMe ().ToString ();
		};
	}
}
