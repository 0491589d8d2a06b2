/*
 * Shows the most recent MaxLines messages in a Text on the same object and exposes one shared
 * Debugger through the static Instance property. ShowLog appends to a list, drops the oldest entry
 * when the list is full, and rebuilds the whole text on each call. Messages are kept only while
 * that Text exists and is enabled, and Start sets enabled from EnableUI. Instance searches the
 * scene once and creates a DontDestroyOnLoad object if it finds none. After OnApplicationQuit it
 * returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Debugger : MonoBehaviour
{
    Text _debugLog;
    private static Debugger _instance;
    public bool EnableUI = true;
    /// <summary>
    /// Holds at most MaxLines entries in arrival order, oldest first.
    /// </summary>
    List<string> _log = new List<string>();
    public int MaxLines = 5;
    void Start()
    {
        _debugLog = GetComponent<Text>();
        ShowLog("Debugger ready.");
        _ApplyVisible();
    }

    void _ApplyVisible()
    {
        if (_debugLog != null)
            _debugLog.enabled = EnableUI;
    }
    string _VisibleLog
    {
        get
        {
            // Every entry gets a newline in front of it, so ["a","b"] becomes "\na\nb" and the
            // text starts with a blank line. An empty list gives an empty string.
            string acc = string.Empty;
            _log.ForEach(delegate (string obj)
            {
                acc += Environment.NewLine + obj;
            });
            return acc;
        }
    }

    public void ShowLog(string message)
    {
        // _debugLog is null until Start runs, and it stays disabled when EnableUI is false. In
        // either case the message is discarded, not stored for later.
        if (_debugLog != null && _debugLog.enabled)
        {
            if (_log.Count < MaxLines)
            {
                _log.Add(message);
            }
            else
            {
                // With MaxLines 5 and five entries, a sixth message removes index 0 and then
                // appends, so the count stays at 5.
                _log.RemoveRange(0, 1);
                _log.Add(message);
            }
            _debugLog.text = _VisibleLog;
        }
    }
    public void DebugList(List<string> list)
    {
        foreach (var item in list)
        {
            ShowLog(item);
            // The console copy is written even when ShowLog discards the message.
            Debug.Log(item);
        }
    }

    public static Debugger Instance
    {
        get
        {
            if (applicationIsQuitting)
            {
                Debug.LogWarning("[Singleton] Instance '" + typeof(Debugger) +
                    "' already destroyed on application quit." +
                    " Won't create again - returning null.");
                return null;
            }

            lock (_lock)
            {
                // The scene search runs only while nothing is cached. Later calls return the
                // stored instance directly.
                if (_instance == null)
                {
                    _instance = (Debugger)FindObjectOfType(typeof(Debugger));

                    // If the scene holds several Debuggers, the first one found is cached and
                    // returned, and none is created.
                    if (FindObjectsOfType(typeof(Debugger)).Length > 1)
                    {
                        Debug.LogError("[Debugger] Something went really wrong " +
                            " - there should never be more than 1 singleton!" +
                            " Reopening the scene might fix it.");
                        return _instance;
                    }

                    // A Debugger created here sits on a new GameObject with no Text component, so
                    // its ShowLog calls display nothing.
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<Debugger>();
                        singleton.name = "(singleton) " + typeof(Debugger).ToString();

                        // Only a Debugger created here is kept across scene loads. One found in
                        // the scene is not marked this way.
                        DontDestroyOnLoad(singleton);

                        Debug.Log("[Singleton] An instance of " + typeof(Debugger) +
                            " is needed in the scene, so '" + singleton +
                            "' was created with DontDestroyOnLoad.");
                    }
                    else
                    {
                        Debug.Log("[Singleton] Using instance already created: " +
                            _instance.gameObject.name);
                    }
                }

                return _instance;
            }
        }
    }

    /// <summary>
    /// Once the application quits, Instance returns null. Callers like ShowLog users must expect that.
    /// </summary>
    public void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }
    private static object _lock = new object();

    /// <summary>
    /// Static and set only in OnApplicationQuit. Nothing here clears it.
    /// </summary>
    private static bool applicationIsQuitting = false;
}
