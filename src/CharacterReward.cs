/*
 * A pickup that unlocks a character: touching the player queues Unlock for the end of the player's
 * turn, which notifies the UI, sets _isUnlocked and hides the pickup. Only when the victory event
 * later fires with the flag set is the character saved as unlocked and selected, and the
 * new-character notice shown.
 */
using UnityEngine;

public class CharacterReward : MonoBehaviour {

    public string characterKey;

    private bool _isUnlocked = false;

    void Awake() {
        tag = GameKey.CHARACTER_TAG;
    }

    /// <summary>
    /// Places the character's prefab as a child at local origin and unit scale, keeping the
    /// prefab's rotation.
    /// </summary>
    void GenRender() {
        GameObject characterPrefab = CharacterShop.Instance.GetCharacterWithKey(characterKey);
        
        var character = Instantiate(characterPrefab, Vector3.zero, characterPrefab.transform.rotation);
        character.transform.SetParent(transform);
        character.transform.localPosition = Vector3.zero;
        character.transform.localScale = Vector3.one;
        
    }

	// Use this for initialization
	void Start () {
        GameManager.Instance.VictoryEvent += _HandleVictoryEvent;
        
        // Characters already unlocked hide their pickup at once, though the model is still built.
        if (DataManager.instance.CheckUnlockCharacter(characterKey)) {
            gameObject.SetActive(false);
        }

        GenRender();
		
	}

    void _HandleVictoryEvent() {
        if (_isUnlocked) {
            NewCharacter.Instance.ActiveNewCharacterNotice();
            DataManager.instance.UnlockCharacter(characterKey);
            DataManager.instance.SetStringData(GameKey.CHARACTERS_SELECTED_KEY, characterKey);
        }
    }

    void OnTriggerEnter(Collider other) {
        if (!_isUnlocked) {
            if(other.tag == "Player") {
                
                PlayerControl.Instance.ExecuteWhenEndTurn(delegate {
                    Unlock();
                });
            }
        }
    }

    void Unlock() {
        UIManager.instance.UnlockCharacter(characterKey);
        _isUnlocked = true;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unsubscribes so a destroyed pickup no longer reacts to victory events.
    /// </summary>
    void OnDestroy() {
        GameManager.Instance.VictoryEvent -= _HandleVictoryEvent;
    }

}
