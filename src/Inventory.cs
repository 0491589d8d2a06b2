/*
 * Holds the player's collected item IDs, with a snapshot for save-me rollback. Init loads them
 * from DataManager, SaveItem copies them into the snapshot, SaveMe restores the snapshot and
 * SaveData writes the list back. Each change to the list refreshes the inventory UI, and CheckItem
 * consumes one matching ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public List<string> item;
    private List<string> _itemPast;

    void Awake()
    {
        item = new List<string>();
        _itemPast = new List<string>();
    }

    public void Init()
    {
        item = DataManager.instance.GetInventory();
        // _itemPast is a separate copy, so a SaveMe before any SaveItem reverts later pickups.
        _itemPast = new List<string>(item);
        UIManager.instance.ShowInventory(item);
    }

    public void SaveItem()
    {
        // A fresh list, so later changes to item do not leak into the snapshot.
        _itemPast = new List<string>();
        for (int i = 0; i < item.Count; i++)
        {
            _itemPast.Add(item[i]);
        }
    }

    public void SaveMe()
    {
        // A copy, so changes after the restore leave the snapshot intact.
        item = new List<string>();
        for (int i = 0; i < _itemPast.Count; i++)
        {
            item.Add(_itemPast[i]);
        }
        UIManager.instance.ShowInventory(item);
    }

    public void AddItem(string id)
    {
        item.Add(id);
        UIManager.instance.ShowInventory(item);
    }

    public void SaveData()
    {
        DataManager.instance.SetInventory(item);
    }

    public bool CheckItem(string id)
    {
        for (int i = 0; i < item.Count; i++)
        {
            if (item[i] == id)
            {
                // Removes only the first match, so duplicate IDs are consumed one at a time.
                item.RemoveAt(i);
                UIManager.instance.ShowInventory(item);
                return true;
            }
        }
        return false;
    }
}


/// <summary>
/// Serializable holder for an item list.
/// </summary>
[System.Serializable]
public class Data
{
    public List<string> item;
}
