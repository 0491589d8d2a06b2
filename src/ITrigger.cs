/*
 * Calls local listeners, then broadcasts a turn-trigger message through Swarm tagged with this
 * GameObject's instance ID.
 */
using UnityEngine;

public class ITrigger : MonoBehaviour
{
    public string id;
    public Notifier IsTriggeredNotifier;

    public void EndTurn(string message)
    {
        Swarm.Instance.SendMessage(message);
    }

    public void Active()
    {
        if (IsTriggeredNotifier != null)
            IsTriggeredNotifier();
        EndTurn(GameKey.TURN_TRIGGER + gameObject.GetInstanceID());
    }
}
