/*
 * Tracks the player's turn outcomes, checkpoint and coins. Init subscribes to PlayerControl's
 * static turnBegin and turnEnd events. At turn end, the collider hit under the player decides
 * between a loss, a win, a trigger activation or boarding an elevator. OnTriggerEnter handles
 * touching enemies, water, elevators and coins. StartGame, RePlay and SaveMe put the player back
 * at the spawn point, the start point or the last checkpoint, with coins set to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerState : MonoBehaviour
{
    public static bool isLockController;
    public Notifier SwipeNotifier;
    [HideInInspector]
    public Vector3 _pointSaveMe;
    private Vector3 _startPos;
    private int _revertLastMove;
    private int _revertLastMoveSaveMe;
    public int revertLastMove = 2;
    private PlayerControl _playerControl;
    private Inventory _inventory;
    private CharacterShop _characterShop;
    public int coin;
    private int _revertCoin;
    public int coinCount;

    public void Init()
    {
        _playerControl = GetComponent<PlayerControl>();
        _characterShop = FindObjectOfType<CharacterShop>();
        _inventory = GetComponent<Inventory>();
        _playerControl.Init();
        PlayerControl.turnBegin += _TurnBegin;
        PlayerControl.turnEnd += _TurnEnd;
    }

    void _TurnBegin(RaycastHit hit)
    {
        GameManager.Instance.Revert();
        // A turn that starts with no collider under the player is a loss.
        if (hit.collider == null)
        {
            GameManager.Instance.SetState(GameState.Lose);
        }
    }

    public void Revert()
    {
        // Counts down calls. With revertLastMove 2, the first call after a reset goes from 2 to 1
        // and saves nothing. The second reaches 0, stores the current position and inventory as
        // the checkpoint, and refills the count to 2.
        _revertLastMove--;
        if (_revertLastMove <= 0)
        {
            _revertLastMove = revertLastMove;
            _pointSaveMe = transform.position;
            _inventory.SaveItem();
        }

        // The coin snapshot is taken on every call, not just when the checkpoint moves, so SaveMe
        // restores the coins held at the latest call.
        _revertCoin = coin;
    }

    void _TurnEnd(RaycastHit hit)
    {
        if (hit.collider == null)
        {
            GameManager.Instance.SetState(GameState.Lose);
        }

        if (hit.collider != null)
        {
            ActionTurnBase(hit);

            if(SwipeNotifier != null)
            {
                SwipeNotifier();
            }
        }
    }

    public void ActionTurnBase(RaycastHit hit)
    {
        if (_playerControl.height > 2)
        {
            Instantiate(EffectManager.Instance.fallGround, transform.position, EffectManager.Instance .dieEffect .transform.rotation);
            SoundManager.instance.PlayFallGround();
        }

        SoundManager.instance.PlayStep();
        // Turn triggers get the combined end message first, then the base message.
        _TriggerTurn(GameKey.TURN_BASE + GameKey.TURN_END);
        _TriggerTurn(GameKey.TURN_BASE);

        // Reaching an end point wins the level and saves this run's coins added to the stored
        // total. It then returns early, skipping trigger and elevator handling.
        if (hit.collider.GetComponent<EndPoint>() != null)
        {
            GameManager.Instance.SetState(GameState.Win);
            CoinTable.instance.SaveCoin(coin + DataManager.instance.GetCoin());
            Analytic.instance.VictoryLog(coin);
            hit.collider.GetComponent<EndPoint>().NextLevel();
            _inventory.SaveData();
            return;
        }
        else if (hit.collider.GetComponent<ITrigger>() != null)
        {
            // A trigger with an id activates only when the inventory holds that item. A trigger
            // with an empty id always activates.
            if (hit.collider.GetComponent<ITrigger>().id != string.Empty && GetComponent<Inventory>().CheckItem(hit.collider.GetComponent<ITrigger>().id))
            {
                hit.collider.GetComponent<ITrigger>().Active();
            }

            if (hit.collider.GetComponent<ITrigger>().id == string.Empty)
            {
                hit.collider.GetComponent<ITrigger>().Active();
            }
        }

        if (hit.collider.name == Elevator.name)
        {
            // Parenting to the hit platform makes the player ride along. The Elevator component
            // sits on the platform's parent and receives the player's height.
            transform.parent = hit.transform;
            hit.transform.parent.GetComponent<Elevator>().On(_playerControl.height);
        }
    }

    void _TriggerTurn(string message)
    {
        Swarm.Instance.SendMessage(message);
    }

    void OnTriggerEnter(Collider col)
    {
        switch (col.tag)
        {
            case GameKey.ENEMY_TAG:
                GameManager.Instance.SetState(GameState.Lose);
                if (col.GetComponent<LoopMover>() != null)
                    Instantiate(EffectManager.Instance.dieByBullet, transform.position, EffectManager.Instance.dieEffect.transform.rotation);
                else
                    Instantiate(EffectManager.Instance.dieEffect, transform.position, EffectManager.Instance.dieEffect.transform.rotation);
                break;
            case GameKey.WATER_TAG:
                if (PlayerControl.Instance.IsDied) { gameObject.transform.GetChild(1).gameObject.SetActive(false); }
                Instantiate(EffectManager.Instance.dieByWater, transform.position, EffectManager.Instance.dieEffect.transform.rotation);
                SoundManager.instance.PlayFallWater();
                break;
            case "ELEVATOR" :
                // Touching an elevator that is above the player while isLockController is set is a
                // loss.
                if (col.transform.position.y > transform.position.y && isLockController == true)
                {
                    GameManager.Instance.SetState(GameState.Lose);
                }
                break;
            case GameKey.COIN_TAG:
                SoundManager.instance.PlayEatCoin();
                coin++;
                UIManager.instance.UpdateCoin(coin + DataManager.instance.GetCoin());
                // A coin pickup detaches the player from any elevator and reinitializes the
                // raycast.
                transform.parent = null;
                _playerControl.InitRayCast();
                col.GetComponent<Coin>().SetActive(false);
                break;
            default:
                break;
        }
    }


    public void Lose()
    {
        SoundManager.instance.PlayFallDown();
        SoundManager.instance.PlayGameOver();
        _playerControl.Reset();
        SetActive(false);
        // Drops this run's coins; the saved total is untouched.
        coin = 0;
    }

    public void RePlay()
    {
        transform.rotation = Quaternion.identity;
        _inventory.SaveData();
        _playerControl.Reset();
        _inventory.Init();
        transform.position = _startPos;
        // The checkpoint goes back to the start and the coin snapshot to zero, so a later SaveMe
        // returns to the start with no coins.
        _pointSaveMe = _startPos;
        _revertLastMove = revertLastMove;
        isLockController = false;
        SetActive(true);
        _revertCoin = 0;
    }

    public void SaveMe()
    {
        transform.rotation = Quaternion.identity;
        _inventory.SaveMe();
        // Any exception from EventSaveMe is ignored, so the restore below still runs.
        try
        {
            _playerControl.EventSaveMe();
        }
        catch
        {
        }
        _revertLastMove = revertLastMove;
        transform.position = _pointSaveMe;
        transform.parent = null;
        _playerControl.Reset();
        isLockController = false;
        SetActive(true);
        // Coins return to the snapshot taken at the last Revert.
        coin = _revertCoin;
        UIManager.instance.UpdateCoin(coin + DataManager.instance.GetCoin());
    }

    public void StartGame()
    {
        transform.position = GameObject.FindGameObjectWithTag(GameKey.POINT_PLAYER_TAG).transform.position;
        transform.rotation = Quaternion.identity;
        ChangeSkin();
        _inventory.Init();
        _startPos = transform.position;
        _revertLastMove = revertLastMove;
        _pointSaveMe = _startPos;
        _playerControl.Reset();
        isLockController = false;
        SetActive(true);
        coin = 0;
        // Counts the coin-tagged objects present at start.
        coinCount = GameObject.FindGameObjectsWithTag(GameKey.COIN_TAG).Length;
    }

    public void SetActive(bool active)
    {
        GetComponent<Collider>().enabled = active;
        // Hides the player by disabling the collider and the first MeshRenderer found in the
        // hierarchy; the GameObject itself stays active.
        GetComponentInChildren<MeshRenderer>().enabled = active;
    }

    public void ChangeSkin()
    {
        GameObject defaultPlayer = transform.GetChild(1).gameObject;
        GameObject newPlayer = _characterShop.GetCharacterWithKey(PlayerPrefs.GetString(GameKey.CHARACTERS_SELECTED_KEY));
        // Replaces child 1, the default model, with the selected shop character at the player's
        // origin and 0.025 scale. Destroy removes the old model at the end of the frame.
        GameObject skin = GameObject.Instantiate(newPlayer, defaultPlayer.transform.position, newPlayer.transform.rotation);
        skin.transform.SetParent(transform);
        skin.transform.eulerAngles = Vector3.zero;
        skin.transform.localPosition = Vector3.zero;
        skin.transform.localScale = new Vector3(0.025F, 0.025F, 0.025F);
        Destroy(defaultPlayer);
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(_pointSaveMe, Vector3.one);
    }
}
