using UnityEngine;

/// <summary>
/// The purchase panel's revive bought with coins. Not enough coins: CanBuy shakes the counter and
/// nothing is granted.
/// </summary>
public class Purchaser : MonoBehaviour
{
    public static Notifier buySaveMeComplete;

    public void BuySaveMe()
    {
        if (!CoinTable.instance.CanBuy(CoinTable.SaveMeCost))
        {
            return;
        }
        DataManager.instance.SetSaveMe(DataManager.instance.GetSaveMe() + 1);
        if (buySaveMeComplete != null)
        {
            buySaveMeComplete();
        }
    }
}
