/*
 * Manages hint points and the chain of level checkpoints that hints reveal. After a level is
 * generated, ReloadHint reads the point count from DataManager and colours the counter. It then
 * collects every Checkpoint in the scene, numbers them in discovery order and sets _currentHint to
 * their count. Each ShowNextHint spends a saved point and reveals the checkpoint just below
 * _currentHint, going from the highest ID down to 0. When the player reaches a shown checkpoint,
 * its ID becomes _currentHint and the next one is revealed automatically.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HintSystem : MonoBehaviour
{

    public static HintSystem Instance;

    /// <summary>
    /// Stores checkpoints for auto checkpoints setup
    /// </summary>
    public List<Checkpoint> checkpoints;

    private int _hintRemaining = 1;

    public int HintRemaining
    {
        get { return _hintRemaining; }
    }

    private Dictionary<FixedColor, Color> _colorTable;

    public Color ColorGreen = Color.green;
    public Color ColorYellow = Color.yellow;
    public Color ColorRed = Color.red;

    private FixedColor _currentColor = FixedColor.None;

    private Text _TextHintRemaining;
    private Button _ButtonShowHint;
    /// <summary>
    /// Stays -1 before any level loads; after ReloadHint it equals the checkpoint count and it
    /// counts down as hints are shown.
    /// </summary>
    private int _currentHint = -1;

    /// <summary>
    /// Tells ReloadHint whether ClearOldCheckpoints already ran for this generation.
    /// </summary>
    private bool _isClearedCache = false;

    private Dictionary<int, Checkpoint> _checkpointMap = new Dictionary<int, Checkpoint>();

    private void _LoadHintPoint(int amount)
    {
        _hintRemaining = amount;
    }

    public void RefreshHintRemaining()
    {
        _LoadHintPoint(DataManager.instance.GetHintPoint());

        // 9 or more is green, 4 to 8 yellow, 3 or fewer red; e.g. 5 gives yellow.
        _currentColor = _hintRemaining > 8 ? FixedColor.Green : _hintRemaining > 3 ? FixedColor.Yellow : FixedColor.Red;
        _TextHintRemaining.color = _colorTable[_currentColor];
        _TextHintRemaining.text = _hintRemaining + "";
    }

    public int currentHint
    {
        get { return _currentHint; }
    }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        _colorTable = new Dictionary<FixedColor, Color>() { 
            {FixedColor.Green, this.ColorGreen},
            {FixedColor.Yellow, this.ColorYellow},
            {FixedColor.Red, this.ColorRed}
        };

        // The panel is briefly turned on because GameObject.Find finds only active objects.
        UIManager.instance.inGame.SetActive(true);
        _ButtonShowHint = GameObject.Find("ButtonShowHint").GetComponent<Button>();
        _TextHintRemaining = GameObject.Find("TextRemainingHint").GetComponent<Text>();
        UIManager.instance.inGame.SetActive(false);

        _RegisterEvent();
    }

    private void _RegisterEvent()
    {
        LevelManager.BeforeGeneratingLevel += ClearOldCheckpoints;
        LevelManager.AfterGeneratedLevel += ReloadHint;
    }

    public void ClearOldCheckpoints()
    {
        if (checkpoints != null && checkpoints.Count > 0)
        {
            foreach (Checkpoint chk in checkpoints)
            {
                chk.PlayerReached = null;
                // Destroys the Checkpoint component, not its GameObject.
                Destroy(chk);
            }

            checkpoints = new List<Checkpoint>();
            _checkpointMap = new Dictionary<int, Checkpoint>();

            _isClearedCache = true;
        }
    }

    public void ReloadHint()
    {
        RefreshHintRemaining();

        if (!_isClearedCache)
            ClearOldCheckpoints();

        //Get all checkpoint
        checkpoints.AddRange(FindObjectsOfType<Checkpoint>());
        if (checkpoints.Count > 0)
        {
            //Register Player reached event
            int orderCounter = 0;
            foreach (Checkpoint cp in checkpoints)
            {
                cp.orderID = orderCounter;
                // IDs start at 0 on a freshly cleared map, so Add never meets a duplicate key
                // here.
                _checkpointMap.Add(cp.orderID, cp);
                cp.PlayerReached = PlayerReachedCheckpointID;
                orderCounter += 1;
            }
        }

        _ButtonShowHint.interactable = checkpoints.Count > 0;
        // E.g. 4 checkpoints give 4, so the first hint shows ID 3.
        _currentHint = checkpoints.Count;
        _isClearedCache = false;
    }

    private void PlayerReachedCheckpointID(int id)
    {
        // IDs above the current position are ignored; only reaching the current or an earlier
        // checkpoint moves the position.
        if (id > this._currentHint)
            return;

        _currentHint = id;

        // Reaching a revealed checkpoint reveals the next one and spends another point.
        if (_checkpointMap[id].IsShown)
            ShowNextHint();
    }

    public void ShowNextHint(bool fromClick = false)
    {
        if (_hintRemaining <= 0)
            return;

        // 0 means checkpoint 0 is already revealed, so no point is spent.
        if (_currentHint > 0)
        {
            if (fromClick)
            {
                Analytic.instance.HintUsingLog();
            }
            //Save to file
            int hintLast = DataManager.instance.GetHintPoint();
            // The point is saved first; RefreshHintRemaining then reloads the count from
            // DataManager.
            DataManager.instance.SetHintPoint(hintLast - 1);

            _currentHint -= 1;
            _checkpointMap[_currentHint].Show();

            RefreshHintRemaining();
        }
    }

    private enum FixedColor
    {
        Red,
        Yellow,
        Green,
        None
    }
}
