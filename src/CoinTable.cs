/*
 * Handles the coin balance, which DataManager stores and UIManager shows. A purchase deducts coins
 * when the balance covers the cost and animates the count over half a second. When it does not,
 * the main coin widget shakes with a sound, one shake at a time. Adding coins saves the new total
 * and animates the count with zero duration. Static fields hold fixed prices and a table of coin
 * packs.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class CoinTable : MonoBehaviour
{
    public static CoinTable instance;
    /// <summary>
    /// Set by the shake's start callback and cleared by its end callback, so repeated failed
    /// purchases during a 0.3 s shake do not stack new shakes.
    /// </summary>
    private bool isShake;

    public static int SaveMeCost = 5;
    public static int SendMailCoin = 25;
    public static int coinFree = 10;

    //table coin
    public static SellCoin[] sellCoin = new SellCoin[]{
    new SellCoin(1, 100),
    new SellCoin(2, 500),
    new SellCoin(3, 1000),
    };

    #region Unity functions
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Shows the saved balance once at start.
        UIManager.instance.UpdateCoin(DataManager.instance.GetCoin());
    }
    #endregion

    public bool CanBuy(int cost)
    {
        int oldCoin = DataManager.instance.GetCoin();
        // Equal balance and cost is affordable: 5 coins against a cost of 5 leaves 0.
        if (oldCoin >= cost)
        {
            CoinChange(oldCoin, (oldCoin - cost), 0.5f);
            oldCoin = oldCoin - cost;
            // The coroutine only updates the display, so the deducted total is saved here right
            // away.
            DataManager.instance.SetCoin(oldCoin);
            return true;
        }
        else if(!isShake)
        {
            var mainCoin = GameObject.Find("CoinUImain");
            // Without a CoinUImain object in the scene, the purchase fails with no feedback.
            if (mainCoin == null)
                return false;
            StartCoroutine(AnimationScript.Shake(
                            mainCoin.transform,
                        offset: 12,
                            duration: 0.3f,
                        start: delegate (){
                            SoundManager.instance.NotEnoughCoin();
                            isShake = true;
                       },
                        end: delegate (){
                            isShake = false;
                       }));
        }

        return false;
    }

    public void AddCoin(int amount)
    {
        int oldCoin = DataManager.instance.GetCoin();
        oldCoin = oldCoin + amount;
        // The animation runs from the stored balance to the new total, and the total is then
        // saved.
        CoinChange(DataManager.instance.GetCoin(), oldCoin, 0f);
        SaveCoin(oldCoin);
    }

    public void SaveCoin(int coin)
    {
        DataManager.instance.SetCoin(coin);
    }

    public void Change()
    {
        // Adds a fixed 1000 coins.
        this.AddCoin(1000);
    }

    #region Effect
    void CoinChange(int coinStart, int coinEnd, float time)
    {
        StartCoroutine(AnimationScript.NumberChange(
                             coinStart,
                             coinEnd,
                             time,
                             delegate (int data){
            // Every value the animation reports refreshes the display and plays the coin sound.
            UIManager.instance.UpdateCoin(data);
            SoundManager.instance.PlayEatCoin();
        }));
    }
    #endregion
}

[System.Serializable]
public class SellCoin
{
    public int cost;
    public int coin;
    public SellCoin(int cost, int coin)
    {
        this.cost = cost;
        this.coin = coin;
    }
}
