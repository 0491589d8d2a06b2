/*
 * Tracks how long and how many times the player tries a level, and reports this as Unity Analytics
 * custom events. LevelStartLog zeroes the counters and starts the in-game timer, which Update
 * advances each frame. Each logging call copies the running timer into _duration. The capture,
 * back, game-over and victory calls also add that time to _totalDuration and restart the timer.
 * Game-over and save-me logs are triggered through GameManager delegates subscribed in Start;
 * other callers reach this component through the static instance set in Awake. Victory and back
 * reports flush _totalDuration to zero, so it adds up across all attempts between them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Analytic : MonoBehaviour
{
    private int _coins;
    private int _replays;
    private float _duration;
    /// <summary>
    /// Sum of timed segments since the last victory or back report; LevelStartLog does not clear
    /// it.
    /// </summary>
    private float _totalDuration;
    public string Level;
    /// <summary>
    /// Seconds since the last timer restart; it grows only while _isInGame is true.
    /// </summary>
    private float _countTime;

    public int Replays
    {
        get { return _replays; }
    }

    /// <summary>
    /// Event names and parameter keys sent with the analytics events below.
    /// </summary>
    private readonly string _PLAY_CLOCK_ = "PLAY_CLOCK";
    private readonly string _USER_INFO_ = "USER_INFO";
    private readonly string _ACTION_ = "ACTION";
    private readonly string _RESULT_ = "RESULT";
    private readonly string _VICTORY_ = "VICTORY";
    private readonly string _GAMEOVER_ = "GAMEOVER";
    private readonly string _SAVEME_ = "SAVEME";
    private readonly string _HINT_ = "HINT";
    private readonly string _HINT_POINT_ = "HINT_POINT";
    private readonly string _WATCHAD_ = "WATCHAD";
    private readonly string _PURCHASE_ = "PURCHASE";
    private readonly string _INGAME_BACK_ = "INGAME_BACK";
    private readonly string _INGAME_CAPTURE_ = "INGAME_CAPTURE";

    private readonly string _LEVEL_ = "LEVEL";
    private readonly string _COINS_ = "COINS";
    private readonly string _REPLAYS_ = "REPLAYS";
    private readonly string _DURATION_ = "DURATION";
    private readonly string _TOTAL_TIME_ = "TOTAL_TIME";
    private readonly string _BUTTON_ = "BUTTON";
    private readonly string _PRODUCT_ = "PRODUCT";
    private readonly string _RESTORE_PURCHASE_ = "RESTORE_PURCHASE";
    private readonly string _TOGGLE_PREFIX_ = "TOGGLE_";
    private readonly string _UI_OPTION_ = "UI_OPTION";
    private readonly string _UI_ABOUT_ = "UI_ABOUT";
    private readonly string _UI_SHOP_ = "UI_SHOP";
    private readonly string _UI_WORLD_MAP_ = "UI_WORLD_MAP";
    private readonly string _USER_ID = string.Empty;

    /// <summary>
    /// Set in Awake; if several instances wake, the last one wins.
    /// </summary>
    public static Analytic instance;
    private bool _isInGame = false;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        RegisterEvent();
    }

    private void RegisterEvent()
    {
        // The delegate argument is discarded; only the event itself matters here.
        GameManager.saveMeGameDelegate += a => SaveMeLog();
        GameManager.loseGameDelegate += a => GameoverLog();
    }

    void Update()
    {
        // The timer pauses once BackActionLog clears _isInGame, and resumes after SaveMeLog or
        // WatchAdLog set it again.
        if (_isInGame)
            _countTime += Time.deltaTime;
    }

    public void LevelStartLog(string levelName)
    {
        _countTime = 0;
        _duration = 0;
        _replays = 0;
        _isInGame = true;

        Level = levelName;
    }

    public void CaptureScreenLog(bool isInGame)
    {
        if (!isInGame)
            return;

        // Example: with 12.5 s on the timer, _duration becomes 12.5, the total grows by 12.5 and
        // the timer restarts at 0.
        _duration = _countTime;
        _totalDuration += _duration;
        _countTime=0;

        // A capture right after a fresh start, with no replays and no elapsed time, is not
        // reported, although the timer bookkeeping above still ran.
        if (_replays == 0 && _duration == 0)
            return;

        UnityEngine.Analytics.Analytics.CustomEvent(_INGAME_CAPTURE_, new Dictionary<string, object>() { 
            {_LEVEL_,Level},
            {_REPLAYS_,_replays},
            {_DURATION_,_duration}        
        });
    }

    public void BackActionLog()
    {
        // The guard makes repeated back presses log once and stops the timer until a level starts
        // or resumes.
        if (!_isInGame)
            return;
        _isInGame = false;
        _duration = _countTime;
        _totalDuration += _duration;
        _countTime = 0;

        // The event is named after the level, so all result events for one level share a name.
        UnityEngine.Analytics.Analytics.CustomEvent(Level, new Dictionary<string, object>(){
            { _INGAME_BACK_, _LEVEL_ },
            { _REPLAYS_, _replays },
            { _TOTAL_TIME_, _totalDuration }
        });
        _totalDuration = 0;
    }

    public void GameoverLog()
    {
        // Replays go up before reporting, so the first game over reports 1.
        _replays += 1;
        _duration = _countTime;
        _totalDuration += _duration;
        _countTime = 0;

        UnityEngine.Analytics.Analytics.CustomEvent(Level, new Dictionary<string, object>(){
            { _RESULT_, _GAMEOVER_ },
            { _REPLAYS_, _replays },
            { _DURATION_, _duration },
            { _PLAY_CLOCK_, DateTime.Now.TimeOfDay.Hours }
        });
    }

    public void VictoryLog(int coin)
    {
        // Kept so later hint, save-me and ad events can report it.
        _coins = coin;
        _duration = _countTime;
        _totalDuration += _duration;
        _countTime = 0;

        UnityEngine.Analytics.Analytics.CustomEvent(Level, new Dictionary<string, object>(){
            { _RESULT_, _VICTORY_ },
            { _REPLAYS_, _replays },
            { _TOTAL_TIME_, _totalDuration },
            { _PLAY_CLOCK_, DateTime.Now.TimeOfDay.Hours }
        });
        _totalDuration = 0;
    }

    public void HintUsingLog()
    {
        // The timer is read but not restarted, so this is the time since the last restart.
        _duration = _countTime;

        UnityEngine.Analytics.Analytics.CustomEvent(_HINT_, new Dictionary<string, object>()
        {
                {_LEVEL_, Level},
                {_COINS_, _coins},
                {_HINT_POINT_, HintSystem.Instance.HintRemaining},
                {_REPLAYS_, _replays},
                {_DURATION_, _duration}
        });
    }

    public void SaveMeLog()
    {
        // Resumes timing after a save-me continue.
        _isInGame = true;
        _duration = _countTime;

        UnityEngine.Analytics.Analytics.CustomEvent(_SAVEME_, new Dictionary<string, object>()
        {
            {_LEVEL_, Level},
            {_COINS_, _coins},
            {_REPLAYS_, _replays},
            {_DURATION_, _duration}
        });
    }

    public void WatchAdLog(string fromAd)
    {
        _isInGame = true;
        _duration = _countTime;

        // The event name is WATCHAD with the fromAd text appended directly, with no separator.
        UnityEngine.Analytics.Analytics.CustomEvent(_WATCHAD_ + fromAd, new Dictionary<string, object>()
        {
            {_LEVEL_, Level},
            {_COINS_, _coins},
            {_REPLAYS_, _replays},
            {_DURATION_, _duration}
        });
    }

    public void PurchaseLog(string productID)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(_PURCHASE_, new Dictionary<string, object>()
        {
                {_PRODUCT_, productID}
        });
    }

    public void OptionLog(string toggleName, string value)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(_ACTION_, new Dictionary<string, object>()
        {
            {_TOGGLE_PREFIX_+toggleName, value}
        });
    }

    public void FeedbackLog(string button)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(_ACTION_, new Dictionary<string, object>()
        {
            {_BUTTON_, button}
        });
    }
}
