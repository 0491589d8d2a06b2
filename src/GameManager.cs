/*
 * Coordinates a game session. On Start it finds any unassigned PlayerState, LevelManager, Swarm
 * and DataManager in the scene, then drives them through the init, start, replay, revert, save-me,
 * win and lose phases in a fixed order. Each phase updates the static gameState and then raises
 * its static delegate so other code can react. Hint and save-me counts are read and written
 * through DataManager, and the purchase UI opens when none are left. The save-me reward depends on
 * the coins collected, Analytic's replay count and the number of the next world in LevelManager.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Subscribers accept string arguments, but every invocation in this class passes none.
	/// </summary>
	public delegate void EventDelegate(params string[] data);

	public static GameManager Instance = null;
	/// <summary>
	/// Static, so the current phase can be read through GameManager.gameState without a reference
	/// to the instance; Revert checks it before acting.
	/// </summary>
	public static GameState gameState;

	public Notifier VictoryEvent;
	public bool inited;

	public PlayerState playerState;
	public LevelManager levelManager;
	public Swarm swarm;
	public DataManager dataManager;

	public static EventDelegate initGameDelegate;
	public static EventDelegate startGameDelegate;
	public static EventDelegate rePlayGameDelegate;
	public static EventDelegate revertGameDelegate;
	public static EventDelegate saveMeGameDelegate;
	public static EventDelegate loseGameDelegate;
	public static EventDelegate winGameDelegate;
	public static EventDelegate clearGameDelegate;

  /// <summary>
  /// Cached by each read of _calculatedRewardSaveMe, so SaveMeReward returns the last computed
  /// value and 0 before the first one.
  /// </summary>
  private int _saveMeReward;
	private const int _HARD_CORE_PLAYER_REWARD = 5;

  public bool IsRewarded = false;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		_Init();
	}

	/// <summary>
	/// References are resolved before GameInit because GameInit and SetState call into all four
	/// components.
	/// </summary>
	private void _Init()
	{
		if(playerState == null) {
			playerState = FindObjectOfType<PlayerState>();
		}
		if (levelManager == null) {
			levelManager = FindObjectOfType<LevelManager> ();
		}
		if (swarm == null) {
			swarm = FindObjectOfType<Swarm> ();
		}
    if (dataManager == null)
    {
      dataManager = FindObjectOfType<DataManager>();
    }

    GameInit();
    SetQuality();
    OptionUI.ApplySettings();
    inited = true;
	}

	public void GameInit()
	{
		// SetState(None) hides the player through playerState, so this needs playerState to be set
		// already; DataManager is then initialised before the components that may read saved data.
		SetState(GameState.None);
		dataManager.Init ();
		levelManager.Init ();
		playerState.Init ();
		swarm.Init ();

		if(dataManager.isFirstInit)
		  UIManager.instance.StartGame();

    if(initGameDelegate != null)
      initGameDelegate();
	}

	public void StartGame()
	{
		// The previous level is destroyed first so the new one is not instantiated next to it.
		ClearData();

		SetState(GameState.Playing);
		levelManager.StartGame ();
		playerState.StartGame ();
		swarm.StartGame ();

    if(startGameDelegate != null)
      startGameDelegate();
	}

	public void RePlay()
	{
		swarm.RePlay ();

		SetState(GameState.Playing);
		playerState.RePlay ();

    if(rePlayGameDelegate != null)
      rePlayGameDelegate();
  }

	public void Revert()
	{
		// Undo requests are ignored unless a round is in progress.
		if(GameManager.gameState == GameState.Playing) {
			playerState.Revert ();
			swarm.Revert ();

      if(revertGameDelegate != null)
        revertGameDelegate();
    }
  }

  public void UseHint()
  {
    int hintRemaining = DataManager.instance.GetHintPoint();

    if(hintRemaining > 0)
    {
      HintSystem.Instance.ShowNextHint(true);
      // The stored count is taken from HintSystem after it shows a hint, rather than decremented
      // here.
      DataManager.instance.SetHintPoint(HintSystem.Instance.HintRemaining);
    }  
    else
    {
      UIManager.instance.PurchaseHintButton();
    }  
  }

  public void SaveMeOfCoin()
  {
    int saveMeRemaining = DataManager.instance.GetSaveMe();

    if(saveMeRemaining > 0)
    {
      SaveMe();

      // The charge comes after SaveMe, using the count read before the revive.
      DataManager.instance.SetSaveMe(saveMeRemaining - 1);
    }  
    else
    {
      UIManager.instance.PurchaseCoinButton();
    }  
  }

	public void SaveMe()
	{
		swarm.SaveMe ();
		playerState.SaveMe ();

    SetState(GameState.Playing);
    if(saveMeGameDelegate != null)
      saveMeGameDelegate();
	}

  public int SaveMeReward
  {
    get{return _saveMeReward;}
  }
  /// <summary>
  /// Collected coins divided by the level's coin total, truncated: 4 of 5 gives 0.8, so 0, and 5 of
  /// 5 gives 1, so only a full collection ranks 1.
  /// </summary>
  private int _playerRank
  {
    get
    {
	    return (int) ((float) playerState.coin / playerState.coinCount);
    }
  }
	/// <summary>
	/// A full collection earns the world number for worlds 1 to 3 and 0 for any other world.
	/// Otherwise, after 2 or more replays, it earns half the replays truncated, capped at the world
	/// number: 5 replays in w2 gives min(2, 2) = 2, and 7 replays gives min(3, 2) = 2. Reading it
	/// also stores the result in _saveMeReward.
	/// </summary>
	private int _calculatedRewardSaveMe
	{
	  get
	  {				
		  int reward = 0;
		  if(_playerRank == 1)
		  {
		    switch(_NextWorldInt)
		    {
		      case 1:
		        reward += 1;
		        break;
		      case 2:
		        reward += 2;
		        break;
		      case 3:
		        reward += 3;
		        break;
		      default:
		        break;
		    }		    
   		}
   		else
		{
			if(Analytic.instance.Replays > 1)
			{
                int calculateReward = (int) (Analytic.instance.Replays / 2f);
                reward = calculateReward > _NextWorldInt ? _NextWorldInt : calculateReward;
            }
        }
        _saveMeReward = reward;
        return reward;
	  }
	}
  /// <summary>
  /// At most one replay earns 1 hint; more replays use the same half-replays rule capped at the
  /// world number, e.g. 6 replays in w1 gives min(3, 1) = 1.
  /// </summary>
  private int _calculatedRewardHint
  {
	  get
	  {
        int reward = 1;
        if(Analytic.instance.Replays > 1)
        {
            int calculateReward = (int) (Analytic.instance.Replays / 2f);
            reward = calculateReward > _NextWorldInt ? _NextWorldInt : calculateReward;
        }
	    return reward;
	  }
  }

	public void RewardSaveMe()
	{
        // Rewards are granted only while the next level is still locked, so replaying an unlocked
        // level pays nothing.
        if (!DataManager.instance.CheckUnlockLevel(_NextWorldLevel))
        {
            int hintRemaining = DataManager.instance.GetHintPoint();
            DataManager.instance.SetHintPoint(hintRemaining + _calculatedRewardHint);

            int reward = _calculatedRewardSaveMe;
            if (reward > 0)
            {
                // The coin sound is started once per save-me awarded.
                for (int r = 0; r < reward; r++)
                {
                    SoundManager.instance.PlayEatCoin();
                }

                int saveMeRemaining = DataManager.instance.GetSaveMe();
                DataManager.instance.SetSaveMe(saveMeRemaining + reward);
                IsRewarded = true;
            }
        }
	}

	private int _NextWorldInt
	{
	  get
	  {
	    // "w2" or "W2" becomes "2" and then 2; a world name with other non-digits makes int.Parse
	    // throw.
	    string world = _NextWorld.ToLower().Replace("w",string.Empty);
	    return int.Parse(world);
	  }
	}
	private int _NextLevelInt
	{
	  get
	  {
	    return int.Parse(_NextLevel);
	  }
	}
  private string _NextWorldLevel
  {
    // Gives the key passed to CheckUnlockLevel, e.g. world "w1" and level "3" give "w1.3".
    get{return string.Format("{0}.{1}",_NextWorld, _NextLevel);}
  }
  private string _NextWorld
  {
    get{return levelManager.nextLevel.worldName;}
  }
  private string _NextLevel
  {
    get{return levelManager.nextLevel.levelName;}
  }

	public void Lose()
	{
	  playerState.Lose ();
	  if(loseGameDelegate != null)
        loseGameDelegate();
  }

	public void Win ()
	{
		if (VictoryEvent != null)
			VictoryEvent.Invoke ();

    if(winGameDelegate != null)
      winGameDelegate();
  }

	/// <summary>
	/// Only Win and Lose trigger further work; Playing just records the state, and None hides the
	/// player.
	/// </summary>
	public void SetState (GameState _gameState)
	{
		gameState = _gameState;
		switch (gameState)
		{
		  case GameState.None:
        playerState.SetActive (false);
        break;
		  case GameState.Playing:
        break;
		  case GameState.Win:
        Win();
        break;
		  case GameState.Lose:
        Lose();
        break;
		}
	}

	public void ClearData()
	{
		if(playerState != null && levelManager != null) {
			// The player is unparented before the level object is destroyed, because Unity
			// destroys children along with their parent.
			playerState.transform.SetParent (null);
			levelManager.ClearData ();

      if(clearGameDelegate != null) {
        clearGameDelegate();
      }
    }
  }

  public void SetQuality()
  {
    // A stored 1 turns shadows off; a missing key reads as 0, so shadows stay on by default.
    if(PlayerPrefs.GetInt(OptionUI.KEY_SHADOW) == 1)
    {
      QualitySettings.shadows = ShadowQuality.Disable;
    }
    else
    {
      QualitySettings.shadows = ShadowQuality.All;
    }
  }
}
