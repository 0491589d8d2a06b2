/*
 * A pickup that hides itself on contact with an Inventory and adds its ID there. In Start and on
 * reset or save-me turn messages it checks the inventory and stays hidden if its ID is already
 * held, otherwise it reappears.
 */
using UnityEngine;

[RequireComponent(typeof(TurnTrigger))]
public class Item : MonoBehaviour
{
    private TurnTrigger _turnTrigger;
    public string id;
    private System.Collections.Generic.List<string> _item;

    // Use this for initialization
    void Start()
    {
        _turnTrigger = GetComponent<TurnTrigger>();
        _turnTrigger.SetTriggerEndTurn(EndTurnProcess);
        _CheckInventory();
    }

    /// <summary>
    /// Check if this item
    /// was taken off yet.
    /// </summary>
    void _CheckInventory()
    {
        // Reads the list reference from the first Inventory found, so the check sees its current
        // contents.
        _item = FindObjectOfType<Inventory>().item;
        if (_item != null)
        {
            for (int i = 0; i < _item.Count; i++)
            {
                if (_item[i] == id)
                {
                    GetComponent<Collider>().enabled = false;
                    GetComponent<MeshRenderer>().enabled = false;
                    return;
                }
            }
        }
        GetComponent<Collider>().enabled = true;
        GetComponent<MeshRenderer>().enabled = true;
    }

    protected virtual void EndTurnProcess(string message)
    {
        if (message == GameKey.RESET || message == GameKey.SAVE_ME)
            _CheckInventory();
    }

    void OnTriggerEnter(Collider col)
    {
        // Any collider with an Inventory component picks up the item.
        if (col.GetComponent<Inventory>())
        {
            GetComponent<Collider>().enabled = false;
            GetComponent<MeshRenderer>().enabled = false;
            col.GetComponent<Inventory>().AddItem(id);
        }
    }
}
