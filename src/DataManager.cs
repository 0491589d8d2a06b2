/*
 * Keeps the player's progress in one in-memory dictionary keyed by string, which is loaded from
 * and written back to the file named DATA_GAME_FILE through FileData. Init loads that file. If
 * loading throws or returns null, it builds defaults and saves them at once. The typed getters and
 * setters then read and replace dictionary entries. Writes to disk happen only when GameManager
 * raises its win event and when the application pauses, so changes made in between live only in
 * memory.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class DataManager : MonoBehaviour
{
    public static readonly string DATA_GAME_FILE = "DataGame";
    public static readonly string LEVEL_UNLOCK_KEY = "levelunlock";
    public static readonly string CHARACTER_UNLOCK_KEY = "CharacterUnlock";
    public static readonly string COIN_KEY = "Coin";    
    public static readonly string SAVEME_KEY = "SaveMe";
    public static readonly string HINTPOINT_KEY = "HintPoint";
    public static readonly string INVENTORY_KEY = "Inventory";
    public static readonly string LEVEL_PLAYING_KEY = "LevelPlaying";
    public static readonly string PURCHASE_DATA = "PurchaseData";
    
    public delegate void DataDelegate();
    /// <summary>
    /// Static so listeners can subscribe before the instance exists. It is raised by the
    /// PlayerPrefs setters, SetHintPoint, SetSaveMe and SavePricePurchase, but not by SetCoin,
    /// SetInventory, SetLevelPlaying or the unlock methods.
    /// </summary>
    public static DataDelegate updateReferences;
    /// <summary>
    /// Raised at the end of Init, after _gameData and _unlockedSkins are ready.
    /// </summary>
    public static DataDelegate initDelegate;
    
    public static DataManager instance;

    /// <summary>
    /// Set only by _createSaveData, so it is true when this run started from fresh defaults rather
    /// than from a loaded file.
    /// </summary>
    public bool isFirstInit;

    private GameData _gameData;

    /// <summary>
    /// Cached character list, reloaded from the dictionary in Init, in UnlockCharacter and on every
    /// CheckUnlockCharacter call.
    /// </summary>
    private List<string> _unlockedSkins = new List<string>();

    void Awake() {
        instance = this;
    }

    void Start ()
    {
        _RegisterSaveMoment();
    }

    /// <summary>
    /// Builds the default save: level "w1.0" and character "cube" unlocked, 0 coins, 10 hint
    /// points, 3 save-mes, and level w1/0 as the current level. The lists are created through
    /// AddDataListType, so they are List&lt;string&gt; and the later casts in GetDataWithKey
    /// succeed.
    /// </summary>
    void _createSaveData() {
        _gameData = new GameData();
        _gameData.data = new Dictionary<string, object>();
        _gameData.data.Add(LEVEL_UNLOCK_KEY, AddDataListType<string>("w1.0"));
        _gameData.data.Add(CHARACTER_UNLOCK_KEY, AddDataListType<string>("cube"));
        _gameData.data.Add(COIN_KEY, 0);
        _gameData.data.Add(HINTPOINT_KEY, 10);
        _gameData.data.Add(SAVEME_KEY, 3);
        _gameData.data.Add(LEVEL_PLAYING_KEY, new LevelData("w1", "0"));

        // Each file name from FileData that begins with "w" is also unlocked. _gameData is already
        // assigned here, so UnLockLevel appends to the new list, and each call also runs
        // GameManager.Instance.RewardSaveMe.
        List<string> allLvl = FileData.GetNamesFile();
        if(allLvl.Count > 0) {
            for(int i = 0; i < allLvl.Count; i++) {
                if(allLvl[i].Substring(0, 1).Equals("w") ) {
                    UnLockLevel(allLvl[i]);
                }
            }
        }

        // Saved immediately so the next Init finds a file.
        FileData.SaveFile<GameData>(_gameData, DATA_GAME_FILE);
        OptionUI.InitSettings();
        isFirstInit = true;
    }

    public void Init()
    {
        try
        {
            _gameData = FileData.LoadFile<GameData>(DATA_GAME_FILE);
        }
        catch
        {
            _createSaveData();
            Debug.LogError("[Data] Player Data got problem :( sorry to create new one.");
        }

        // Covers a load that returned null without throwing.
        if(_gameData == null) {
            _createSaveData();
        }
        
        _unlockedSkins = GetDataWithKey<List<string>>(CHARACTER_UNLOCK_KEY);

        if(initDelegate != null) {
            initDelegate();
        }
    }
    
    /// <summary>
    /// These three setters write to PlayerPrefs, not to _gameData, so the values are kept apart
    /// from the save file.
    /// </summary>
    public void SetIntData(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        if(updateReferences != null) {
            updateReferences();
        }
    }
    
    public void SetFloatData(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        if(updateReferences != null) {
            updateReferences();
        }
    }

    public void SetStringData(string key, string value){
        PlayerPrefs.SetString(key, value);
        if(updateReferences != null) {
            updateReferences();
        }
    }

    public void UnLockLevel(string name)
    {
        // The reward runs first, even when no level list exists and nothing gets added.
        GameManager.Instance.RewardSaveMe();
        var unlockedLevels = GetDataWithKey<List<string>>(LEVEL_UNLOCK_KEY);
        if(unlockedLevels == null) {
            return;
        }
        unlockedLevels.Add(name);
        SetDataWithKey(LEVEL_UNLOCK_KEY, unlockedLevels);
    }

    public bool CheckUnlockLevel(string name) {
        var unlockedLevels = GetDataWithKey<List<string>>(LEVEL_UNLOCK_KEY);
        if(unlockedLevels == null) {
            return false;
        }
        for(int i = 0; i < unlockedLevels.Count; i++) {
            if(unlockedLevels[i] == name) {
                return true;
            }
        }
        return false;
    }

    public void UnlockCharacter(string id)
    {
        // Ids are stored lowercased, so "Cube" and "cube" are the same character, and
        // CheckUnlockCharacter lowercases its argument to match.
        id = id.ToLower();
        var skins = GetDataWithKey<List<string>>(CHARACTER_UNLOCK_KEY);
        if(skins == null) {
            return;
        }
        if(skins.Contains(id)) {
            return;
        }
        skins.Add(id);
        SetDataWithKey(CHARACTER_UNLOCK_KEY, skins);
        _unlockedSkins = GetDataWithKey<List<string>>(CHARACTER_UNLOCK_KEY);
    }

    public bool CheckUnlockCharacter(string id) {
        _unlockedSkins = GetDataWithKey<List<string>>(CHARACTER_UNLOCK_KEY);
        if(_unlockedSkins == null) {
            return false;
        }
        if(_unlockedSkins.Contains(id.ToLower())) {
            return true;
        }
        return false;
    }

    public void SetCoin(int value) {
        SetDataWithKey(COIN_KEY, value);
    }

    public int GetCoin() {
        return GetDataWithKey<int>(COIN_KEY);
    }

    public void SetHintPoint(int value) {
        SetDataWithKey(HINTPOINT_KEY, value);
        if(updateReferences != null) {
            updateReferences();
        }
    }

    public int GetHintPoint() {
        return GetDataWithKey<int>(HINTPOINT_KEY);
    }

    public void SetSaveMe(int value) {
        SetDataWithKey(SAVEME_KEY, value);
        if(updateReferences != null) {
            updateReferences();
        }
    }

    public int GetSaveMe() {
        return GetDataWithKey<int>(SAVEME_KEY);
    }

    public void SetInventory(List<string> ids) {
        SetDataWithKey(INVENTORY_KEY, ids);
    }

    public List<string> GetInventory() {
        var list = GetDataWithKey<List<string>>(INVENTORY_KEY);
        if(list != null) {
            return list;
        } else {
            return new List<string>();
        }
    }

    public void SetLevelPlaying(LevelData levelPlaying)
    {
        SetDataWithKey(LEVEL_PLAYING_KEY, levelPlaying);
    }

    public LevelData GetLevelPlaying()
    {
        return GetDataWithKey<LevelData>(LEVEL_PLAYING_KEY);
    }

    public void SavePricePurchase(Dictionary<string, string> data) {
        if(data != null) {
            PurchaseData purchaseData = new PurchaseData();
            purchaseData.prices = data;
            FileData.SaveFile<PurchaseData>(purchaseData, PURCHASE_DATA);
            if(updateReferences != null ) {
                updateReferences();
            }
        }
    }
    

    /// <summary>
    /// Returns default(T) when Init has not loaded data or the key is absent: 0 for the int
    /// getters, null for lists and LevelData. The stored object is cast directly, so a value type
    /// must be stored boxed as exactly T, or the cast throws InvalidCastException.
    /// </summary>
    public T GetDataWithKey<T>(string key)
    {
        if(_gameData == null) {
            return default(T);
        }
        var _data = _gameData.data;
        if(_data == null) {
            return default(T);
        }
        
        if(_data != null) {
            if(_data.ContainsKey(key)) {
                return (T) _data[key];
            }
            return default(T);
        } else {
            return default(T);
        }
    }
    
    /// <summary>
    /// Changes memory only. _gameData must already exist, because it is dereferenced without a
    /// check.
    /// </summary>
    public void SetDataWithKey(string key, object data)
    {
        if(_gameData.data != null) {
            _gameData.data[key] = data;
        } else {
            _gameData.data = new Dictionary<string, object>();
            _gameData.data[key] = data;
        }
    }
    
    /// <summary>
    /// Wraps one value in a new List&lt;T&gt;, so the dictionary holds a one-element list.
    /// </summary>
    public object AddDataListType<T>(T data)
    {
        List<T> list = new List<T>();
        list.Add(data);
        return list;
    }
    
    void _SaveToDisk()
    {
        // Skipped before Init has assigned _gameData, so no empty file is written.
        if(_gameData != null) {        
            FileData.SaveFile<GameData>(_gameData, DATA_GAME_FILE);
        }
    }
    void _RegisterSaveMoment()
    {
        
        // The handler ignores the event arguments and saves the current data.
        GameManager.winGameDelegate += (string[] args) =>
        {
            _SaveToDisk();
        };
    }
    void OnApplicationPause()
    {
        _SaveToDisk();
    }
}
