using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays the saved-revive count, refreshed on enable and whenever DataManager raises
/// updateReferences.
/// </summary>
public class SaveMe : MonoBehaviour {
	public Text saveMe;
	DataManager.DataDelegate _onUpdateReferences;

	void Awake () {
		_RegisterEvent ();
	}

	void OnEnable () {
		saveMe.text = DataManager.instance.GetSaveMe ().ToString ();
	}

	void _RegisterEvent () {
		// Kept so that OnDestroy can remove it; it keeps writing to this Text even while the object
		// is disabled.
		DataManager.updateReferences += _onUpdateReferences = delegate {
			saveMe.text = DataManager.instance.GetSaveMe ().ToString ();
		};
	}

	void OnDestroy () {
		DataManager.updateReferences -= _onUpdateReferences;
	}
}
