/*
 * A coin whose visibility follows turn messages from its TurnTrigger: SAVE_TRANSFORM records
 * whether it is shown, RESET shows it, and SAVE_ME restores the recorded state.
 */
using UnityEngine;

[RequireComponent (typeof (TurnTrigger))]
public class Coin : MonoBehaviour {
    TurnTrigger _turnTrigger;

    private bool active = true;

    public virtual void Start() {
        _turnTrigger = GetComponent<TurnTrigger>();
        _turnTrigger.SetTriggerEndTurn(EndTurnProcess);
    }

    protected virtual void EndTurnProcess(string message) {

        if (message == GameKey.SAVE_TRANSFORM) {
            active = gameObject.active;
        }

        if (message == GameKey.RESET) {
            SetActive(true);
        }

        if (message == GameKey.SAVE_ME) {
            SetActive(active);
        }
    }

    public void SetActive(bool active) {
        gameObject.SetActive(active);
    }
}
