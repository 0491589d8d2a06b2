/*
 * Coordinates the level's turn triggers and a count of running actions that locks player input.
 * StartGame collects every TurnTrigger present at that moment, and each message sent afterwards
 * goes to those triggers' callbacks. Revert, RePlay and SaveMe send fixed messages. RegisterThread
 * and DestroyThread keep PlayerState.isLockController set while the count is above zero.
 */
using UnityEngine;

public class Swarm : MonoBehaviour
{
    private TurnTrigger[] triggers;
    public Notification NewLevel;

    public int countThread;

    public bool debugTest;
    public bool clearSaveFileOnStart;

    private static Swarm _instance;
    private static object _lock = new object();
    private static bool applicationIsQuitting = false;

    public static Swarm Instance
    {
        get
        {
            // Set when the application quits. After that, Instance returns null, so no new Swarm is
            // made while the scene is torn down.
            if (applicationIsQuitting)
            {
                Debug.LogWarning("[Singleton] Instance '" + typeof(Swarm) + "' already destroyed on application quit. Won't create again - returning null.");
                return null;
            }

            lock (_lock)
            {
                // On first use, looks for an existing Swarm. A persistent one is created only if
                // the scene has none.
                if (_instance == null)
                {
                    _instance = (Swarm)FindObjectOfType(typeof(Swarm));

                    // With more than one in the scene, logs an error and keeps the first one
                    // found.
                    if (FindObjectsOfType(typeof(Swarm)).Length > 1)
                    {
                        Debug.LogError("[Swarm] Something went really wrong  - there should never be more than 1 singleton! Reopening the scene might fix it.");
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<Swarm>();
                        singleton.name = "(singleton) " + typeof(Swarm).ToString();
                        DontDestroyOnLoad(singleton);
                        Debug.Log("[Singleton] An instance of " + typeof(Swarm) + " is needed in the scene, so '" + singleton + "' was created with DontDestroyOnLoad.");
                    }
                }

                return _instance;
            }
        }
    }

    public void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }

    public void Init()
    {
        // When set, the save file is wiped on every Init.
        if(clearSaveFileOnStart)
        {
            FileData.ClearSaveFile();
        }
    }
    public void EnableDebugMode()
    {
        debugTest = true;
        clearSaveFileOnStart = true;
        FileData.ClearSaveFile();
        // Also wipes all PlayerPrefs, including the selected character key read by PlayerState.
        PlayerPrefs.DeleteAll();
    }

    public void StartGame()
    {
        if(NewLevel!=null)
        NewLevel();
        triggers = null;
        // Triggers created after this call are not in the list and get no messages until StartGame
        // runs again.
        triggers = FindObjectsOfType<TurnTrigger>();
        countThread = 0;
    }

    public void Revert()
    {
        SendMessage(GameKey.SAVE_TRANSFORM);
    }

    public void RePlay()
    {
        SendMessage(GameKey.RESET);
    }

    public void SaveMe()
    {
        SendMessage(GameKey.SAVE_ME);
    }

    public void RegisterThread()
    {
        // Two registrations followed by one DestroyThread leave the count at 1 and input still
        // locked. The second DestroyThread brings it to 0 and unlocks.
        countThread++;
        PlayerState.isLockController = true;
    }

    public void DestroyThread()
    {
        countThread--;
        if (countThread <= 0)
        {
            PlayerState.isLockController = false;
        }
    }

    public void SendMessage(string message)
    {
        // Messages sent before the first StartGame are dropped, because the list is still null.
        if (triggers != null)
        {
            foreach (TurnTrigger item in triggers)
            {
                item.TriggerEndTurn(message);
            }
        }
    }

    public bool IsEndTurnProcessFinished
    {
        get
        {
            return true;
        }
    }
}
