/*
 * Holds one string callback that Swarm invokes with each turn message. SetTriggerEndTurn replaces
 * any earlier callback, and OnDestroy clears it.
 */
using UnityEngine;

public class TurnTrigger : MonoBehaviour
{
    public delegate void Notification(string message);

    private Notification _endTurn;

    public void SetTriggerEndTurn(Notification notifier)
    {
        _endTurn = notifier;
    }

    public void TriggerEndTurn(string message)
    {
        if (_endTurn != null)
        {
            _endTurn(message);
        }
    }

    void OnDestroy()
    {
        _endTurn = null;
    }
}
