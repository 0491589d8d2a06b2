// Does Unity's part for the scene of GameScene: runs the frames, turns typed commands into taps,
// touches and swipes, and tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Session
{
    public const float FrameTime = 1f / 30;
    const float SwipeLength = 200;
    static readonly Dictionary<string, Vector2> Directions = new Dictionary<string, Vector2>
    {
        { "up", new Vector2(0, 1) }, { "down", new Vector2(0, -1) }, { "left", new Vector2(-1, 0) }, { "right", new Vector2(1, 0) },
    };

    /// <summary>Starts the game with its data (saves, PlayerPrefs, log) in dataFolder, or in the default folder.</summary>
    public Session(string dataFolder = null)
    {
        if (dataFolder != null) Host.persistentDataPath = dataFolder;
        Host.httpHandler = new Servers.LevelServer(GameScene.Server, Path.Combine(AppContext.BaseDirectory, "server"))
        {
            InnerHandler = new Servers.FeedbackForm(GameScene.FeedbackForm) { InnerHandler = new HttpClientHandler() }
        };
        GameScene.Build();
        Frames(2);
    }

    public void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Host.Frame(FrameTime);
    }

    /// <summary>Runs one command, then lets a second of frames go by, as a player would watch them.</summary>
    public void Execute(string line)
    {
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string what = words.Length > 1 ? words[1] : "", argument = words.Length > 2 ? words[2] : null;
        // The screen's fade covers the buttons: a finger waits until it is gone.
        for (int i = 0; i < 90 && words[0] != "wait" && UIManager.instance.fade.gameObject.activeSelf; i++) Host.Frame(FrameTime);
        try
        {
            switch (words[0])
            {
                case "tap": Tap(what, argument); break;
                case "swipe": Swipe(Directions[what]); break;
                case "pinch": Pinch(what == "out"); break;
                case "set": Set(what, argument); break;
                case "wait": Frames(float.Parse(what, CultureInfo.InvariantCulture)); return;
                default: throw new ArgumentException("unknown command: " + line);
            }
        }
        catch (Exception e) when (e is KeyNotFoundException || e is FormatException)
        {
            throw new ArgumentException("unknown command: " + line);
        }
        Frames(1);
    }

    /// <summary>"Component.Method [argument]" taps a button wired to that method of the scene's component;
    /// a bare name taps the object of that name: its Button, or else the object itself on the screen.
    /// As in Unity, a tap on a button that is not interactable does nothing.</summary>
    void Tap(string what, string argument)
    {
        int dot = what.IndexOf('.');
        if (dot < 0)
        {
            var target = GameObject.Find(what) ?? throw new ArgumentException("nothing active named " + what);
            var button = target.GetComponent<Button>();
            if (button != null) { if (button.interactable) Press(button.onClick.Invoke); }
            else Touch(ScreenPoint(target.transform.position));
            return;
        }
        var type = typeof(GameManager).Assembly.GetType(what.Substring(0, dot)) ?? throw new ArgumentException("no script " + what);
        var component = UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no active " + type.Name);
        var method = type.GetMethod(what.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance) ?? throw new ArgumentException("no method " + what);
        if (UnityEngine.Object.FindObjectsOfType<Button>().Any(b => !b.interactable && Enumerable.Range(0, b.onClick.GetPersistentEventCount())
            .Any(i => b.onClick.GetPersistentTarget(i) == component && b.onClick.GetPersistentMethodName(i) == method.Name))) return;
        var arguments = method.GetParameters().Select((p, i) => i == 0 && argument != null
            ? Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
        Press(() => method.Invoke(component, arguments));
    }

    /// <summary>A finger on a UI button: the click runs with the press, the finger lifts a moment later.</summary>
    void Press(Action click)
    {
        Host.mousePosition = Vector3.zero;
        Host.mouseButton = true;
        try { click(); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        Frames(0.2f);
        Host.mouseButton = false;
        Host.Frame(FrameTime);
    }

    /// <summary>Where a world point shows through the first camera that sees it.</summary>
    static Vector2 ScreenPoint(Vector3 point)
    {
        foreach (var camera in UnityEngine.Object.FindObjectsOfType<Camera>().Where(c => c.enabled))
        {
            var local = Quaternion.Inverse(camera.transform.rotation) * (point - camera.transform.position);
            float tan = (float)Math.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            var viewport = new Vector2(local.x / (local.z * tan * aspect), local.y / (local.z * tan));
            if (local.z > 0 && Math.Abs(viewport.x) < 1 && Math.Abs(viewport.y) < 1)
                return new Vector2((viewport.x + 1) / 2 * Screen.width, (viewport.y + 1) / 2 * Screen.height);
        }
        throw new ArgumentException("not on the screen");
    }

    /// <summary>One frame of fingers; the mouse follows the first one, as Unity's touch simulation does.</summary>
    static void Fingers(params Touch[] touches)
    {
        Host.touches = touches;
        Host.mousePosition = touches[0].position;
        Host.mouseButton = touches[0].phase != TouchPhase.Ended;
        Host.Frame(FrameTime);
        Host.touches = new Touch[0];
    }

    static Touch Finger(int id, Vector2 position, TouchPhase phase, Vector2 delta = default)
    {
        return new Touch { fingerId = id, position = position, phase = phase, deltaPosition = delta };
    }

    void Touch(Vector2 point)
    {
        Fingers(Finger(0, point, TouchPhase.Began));
        Fingers(Finger(0, point, TouchPhase.Ended));
    }

    static bool Rolling { get { return PlayerControl.Instance.IsFalling || PlayerState.isLockController; } }

    /// <summary>A one-finger drag, held until the cube's roll ends, then lifted.</summary>
    void Swipe(Vector2 direction)
    {
        for (int i = 0; Rolling && i < 90; i++) Host.Frame(FrameTime);
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f), last = start;
        Fingers(Finger(0, start, TouchPhase.Began));
        for (int i = 1; i <= 6; i++)
        {
            var point = start + direction * (SwipeLength * i / 6);
            Fingers(Finger(0, point, TouchPhase.Moved, point - last));
            last = point;
        }
        for (int i = 0; i < 45 && GameManager.gameState == GameState.Playing && (Rolling || !PlayerControl.Instance.IsEndTurn); i++)
            Fingers(Finger(0, last, TouchPhase.Stationary));
        Fingers(Finger(0, last, TouchPhase.Ended));
    }

    /// <summary>Two fingers that part (out) or close (in) along the screen's width.</summary>
    void Pinch(bool outward)
    {
        var center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Func<int, float> gap = i => 100 + (outward ? 20 : -10) * i;
        Fingers(Finger(0, center - new Vector2(gap(0), 0), TouchPhase.Began), Finger(1, center + new Vector2(gap(0), 0), TouchPhase.Began));
        for (int i = 1; i <= 6; i++)
        {
            var step = new Vector2(gap(i) - gap(i - 1), 0);
            Fingers(Finger(0, center - new Vector2(gap(i), 0), TouchPhase.Moved, step * -1), Finger(1, center + new Vector2(gap(i), 0), TouchPhase.Moved, step));
        }
        Fingers(Finger(0, center - new Vector2(gap(6), 0), TouchPhase.Ended), Finger(1, center + new Vector2(gap(6), 0), TouchPhase.Ended));
    }

    /// <summary>The player changes a UI control: a Toggle, a Slider or an InputField.</summary>
    static void Set(string name, string value)
    {
        var target = GameObject.Find(name) ?? throw new ArgumentException("nothing active named " + name);
        var toggle = target.GetComponent<Toggle>();
        var slider = target.GetComponent<Slider>();
        if (toggle != null) toggle.isOn = bool.Parse(value);
        else if (slider != null) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else target.GetComponent<InputField>().text = value ?? "";
    }

    public void Quit() { Host.Quit(); }

    /// <summary>The screen as text: the game state, the active panels, the visible texts and input fields, the camera,
    /// the player, and the save.</summary>
    public string Display()
    {
        var screen = new StringBuilder();
        var player = UnityEngine.Object.FindObjectOfType<PlayerState>();
        var position = player.transform.position;
        screen.AppendFormat(CultureInfo.InvariantCulture, "[{0}] level {1} | player ({2:0.0}, {3:0.0}, {4:0.0}) as {5}\n", GameManager.gameState,
            LevelManager.Instance.LoadingLevel, position.x, position.y, position.z, player.transform.GetChild(1).name);
        var canvas = GameObject.Find("Canvas").transform;
        screen.AppendLine("panels: " + string.Join(", ", canvas.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)));
        var texts = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled).Select(t => (t.name, t.text))
            .Concat(UnityEngine.Object.FindObjectsOfType<InputField>().Where(f => f.enabled).Select(f => (f.name, f.text))).Where(t => t.text != "");
        screen.AppendLine("texts: " + string.Join(" | ", texts.Select(t => t.name + " \"" + t.text.Trim().Replace("\n", " / ").Replace("\r", "") + "\"")));
        var camera = GameObject.FindGameObjectWithTag("MainCamera");
        screen.AppendFormat(CultureInfo.InvariantCulture, "camera: yaw {0:0}, field of view {1:0.0}, {2}\n", camera.transform.eulerAngles.y,
            camera.GetComponent<Camera>().fieldOfView, PlayerPrefs.GetInt("CameraIsLocked") == 1 ? "locked" : "unlocked");
        if (Host.guiLabels.Count > 0) screen.AppendLine("labels: " + string.Join(" | ", Host.guiLabels));
        var data = DataManager.instance;
        screen.AppendFormat("saved: coins {0}, hints {1}, revives {2} | levels {3} | characters {4}\n", data.GetCoin(), data.GetHintPoint(), data.GetSaveMe(),
            string.Join(" ", data.GetDataWithKey<List<string>>(DataManager.LEVEL_UNLOCK_KEY)),
            string.Join(" ", data.GetDataWithKey<List<string>>(DataManager.CHARACTER_UNLOCK_KEY)));
        return screen.ToString();
    }
}
