// One short test for each job of the game (../shared/JOBS.md), played through the example's
// scene with the example's commands.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    public static IEnumerable<object[]> Jobs() { return Isolated.Names(typeof(JobTests)); }

    [Theory, MemberData(nameof(Jobs))]
    public void Job(string name) { Isolated.Run(typeof(JobTests), name); }

    /// <summary>
    /// Piece looks the name up with Transform.Find, which searches only direct children of the
    /// loaded level's root when the name has no slash. It throws while LevelManager.Instance.data
    /// is null, as it is after Exit (see NextLevelAndExit).
    /// </summary>
    public static Transform Piece(string name) { return LevelManager.Instance.data.transform.Find(name); }

    /// <summary>
    /// GameObject.Find returns only active objects, so Shown is false both for a missing object and
    /// for an inactive one.
    /// </summary>
    public static bool Shown(string name) { return GameObject.Find(name) != null; }

    /// <summary>
    /// Text throws a NullReferenceException if no active object has the name, rather than returning
    /// an empty string.
    /// </summary>
    public static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>
    /// Tolerance is the straight-line distance of 0.01 units, and the failure message prints both
    /// vectors.
    /// </summary>
    public static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }

    public static Vector3 Player { get { return PlayerControl.Instance.transform.position; } }

    /// <summary>
    /// The whole file is read again on every use, so each read sees all lines written so far.
    /// Feedback and RewardedVideo count markers across the whole log.
    /// </summary>
    static string Log { get { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "Player.log")); } }

    /// <summary>
    /// Checks the state of a first run: the save that is written, the default swipe setting, and
    /// that play starts inside level W1L0 instead of the menu.
    /// </summary>
    public static void Launch()
    {
        var game = Isolated.Play();
        var save = FileData.LoadFile<GameData>(DataManager.DATA_GAME_FILE).data;
        // A fresh save starts with 0 coins, 10 hint points and 3 save-mes. Only w1.0 and the cube
        // character are unlocked.
        Assert.Equal(new object[] { 0, 10, 3 }, new[] { save["Coin"], save["HintPoint"], save["SaveMe"] });
        Assert.Equal(new[] { "w1.0" }, (List<string>)save["levelunlock"]);
        Assert.Equal(new[] { "cube" }, (List<string>)save["CharacterUnlock"]);
        Assert.Equal("w1", ((LevelData)save["LevelPlaying"]).worldName);
        Assert.Equal(100, PlayerPrefs.GetFloat(OptionUI.KEY_SWIPE));
        Assert.Equal(GameState.Playing, GameManager.gameState);
        Assert.Equal("W1L0", LevelManager.Instance.LoadingLevel);
        game.Quit();
        // Quit comes first so the save is written before a new isolated run opens the same
        // persistentDataPath folder.
        Isolated.Run(typeof(JobTests), nameof(SecondLaunch), Application.persistentDataPath);
    }

    /// <summary>
    /// The folder holds the first run's save, so this session is not a first init and opens on the
    /// main menu in state None.
    /// </summary>
    public static void SecondLaunch(string folder)
    {
        // The instance is not kept; only building it matters, because construction starts the
        // session on the given folder.
        new Session(folder);
        Assert.False(DataManager.instance.isFirstInit);
        Assert.Equal(GameState.None, GameManager.gameState);
        Assert.True(Shown("MainMenu"));
    }

    public static void PlayLevel()
    {
        // Commands are strings: "tap Class.Method" calls a button handler, and "swipe dir" is one
        // roll input.
        Isolated.Play("tap UIManager.Exit", "tap UIManager.StartGame");
        Assert.Equal(GameState.Playing, GameManager.gameState);
        Near(GameObject.FindGameObjectWithTag("PlayerPoint").transform.position, Player);
        Assert.True(Shown("InGame"));
        // The level counts two coins, which is also the denominator used by WinUI.Review in Win.
        Assert.Equal(2, Object.FindObjectOfType<PlayerState>().coinCount);
    }

    public static void Roll()
    {
        // The player starts at (0, 0.5, 0). One swipe up rolls it one unit along -z, and the step
        // counter goes to 1.
        Isolated.Play("swipe up");
        Near(new Vector3(0, 0.5f, -1), Player);
        Assert.Equal(Quaternion.identity, PlayerControl.Instance.transform.rotation);
        Assert.Equal("1", Text("StepText"));
        // The third argument is decimal places: both values are rounded to two places first, so
        // -2.004 passes and -2.01 fails. The platform moves one unit per player move, from -3 to
        // -2.
        Assert.Equal(-2, Piece("Platform").position.x, 2);
    }

    public static void LevelPieces()
    {
        var game = Isolated.Play("swipe right");
        Assert.Contains("key", PlayerControl.Instance.GetComponent<Inventory>().item);
        Assert.False(Piece("Key").GetComponent<MeshRenderer>().enabled);
        // The handler is attached before the swipe that shakes the camera; attaching it afterwards
        // would miss the event.
        bool shaken = false;
        CameraFollow.Instance.ShakeNotifier += () => shaken = true;
        game.Execute("swipe up");
        Assert.True(shaken);
        game.Execute("wait 1");
        Assert.Empty(PlayerControl.Instance.GetComponent<Inventory>().item);
        Assert.Equal(-2, Piece("Bridge").position.x, 1);
        // The platform started at -3, and two moves (right, up) bring it to -1.
        Assert.Equal(new[] { -2f, -1f }, new[] { Piece("Bullet").position.z, Piece("Platform").position.x }, new Rounded());
        game.Execute("swipe down");
        game.Execute("swipe right");
        Near(new Vector3(-2, 1.5f, 0), Player);
        Assert.Equal(0.5f, Piece("Lift").position.y, 1);
        // Four moves take the platform out to -1 and back to -3, while the bullet advances to -1.
        Assert.Equal(new[] { -1f, -3f }, new[] { Piece("Bullet").position.z, Piece("Platform").position.x }, new Rounded());
        game.Execute("swipe left");
        game.Execute("swipe up");
        game.Execute("swipe left");
        Assert.Equal("1", Text("CoinText"));
        Assert.False(Piece("Coin").gameObject.activeSelf);
    }

    /// <summary>
    /// Rounded counts floats within 0.1 as equal. A single hash for every value keeps GetHashCode
    /// consistent with that tolerant Equals.
    /// </summary>
    class Rounded : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 0.1f; }
        public int GetHashCode(float f) { return 0; }
    }

    /// <summary>
    /// Swiping down from the start falls off the level: the state is Lose, the game-over panel
    /// shows, and the rewarded-video button can be pressed.
    /// </summary>
    public static void Lose()
    {
        Isolated.Play("swipe down");
        Assert.Equal(GameState.Lose, GameManager.gameState);
        Assert.True(Shown("GameOver"));
        Assert.Contains("RESULT=GAMEOVER", Log);
        Assert.True(Object.FindObjectOfType<AdMob>().buttonVideo.interactable);
    }

    /// <summary>
    /// The third move of this sequence loses. RePlay resets the player to (0, 0.5, 0), puts the
    /// coin back and returns the platform to -3.
    /// </summary>
    public static void Replay()
    {
        var game = Isolated.Play("swipe up", "swipe right", "swipe up");
        Assert.Equal(GameState.Lose, GameManager.gameState);
        game.Execute("tap GameManager.RePlay");
        Assert.Equal(GameState.Playing, GameManager.gameState);
        Near(new Vector3(0, 0.5f, 0), Player);
        Assert.True(Piece("Coin").gameObject.activeSelf);
        Assert.Equal(-3, Piece("Platform").position.x, 1);
        Assert.True(Shown("InGame"));
    }

    public static void Revive()
    {
        // The third move loses, and SaveMeOfCoin continues the same attempt instead of restarting
        // it.
        var game = Isolated.Play("swipe up", "swipe right", "swipe up", "tap GameManager.SaveMeOfCoin");
        Assert.Equal(GameState.Playing, GameManager.gameState);
        Near(new Vector3(0, 0.5f, -1), Player);
        // The revive spends one save-me, so 3 becomes 2. The coin taken before the loss is still
        // counted as 1.
        Assert.Equal(2, DataManager.instance.GetSaveMe());
        Assert.Equal("1", Text("InGameCoinText"));
        Assert.Equal(-1, Piece("Platform").position.x, 1);

        DataManager.instance.SetSaveMe(0);
        game.Execute("swipe right");
        game.Execute("swipe up");
        game.Execute("tap GameManager.SaveMeOfCoin");
        // With no save-mes left, SaveMeOfCoin opens the Purchase panel instead of reviving.
        Assert.True(Shown("Purchase"));
        game.Execute("tap Purchaser.BuySaveMe");
        Assert.Equal(GameState.Lose, GameManager.gameState);
        // A balance of cost + 1 buys the revive and leaves exactly 1 coin. For example, with a
        // cost of 5 the balance of 6 drops to 1.
        DataManager.instance.SetCoin(CoinTable.SaveMeCost + 1);
        game.Execute("tap Purchaser.BuySaveMe");
        Assert.Equal(GameState.Playing, GameManager.gameState);
        Assert.Equal(1, DataManager.instance.GetCoin());
        Assert.False(Shown("Purchase"));
    }

    public static void Win()
    {
        // Three swipes up finish W1L0. The wait lets the win screen appear before it is checked.
        var game = Isolated.Play("swipe up", "swipe up", "swipe up", "wait 3");
        Assert.Equal(GameState.Win, GameManager.gameState);
        Assert.True(Shown("Win"));
        // Both level coins were taken, which rates "Perfect !". The win also adds 2 coins, 1 hint
        // point and 1 save-me: from 0/10/3 to 2/11/4.
        Assert.Equal("Perfect !", Text("ReviewText"));
        Assert.Equal(new[] { 2, 11, 4 }, new[] { DataManager.instance.GetCoin(), DataManager.instance.GetHintPoint(), DataManager.instance.GetSaveMe() });
        game.Execute("wait 3");
        Assert.NotEmpty(Text("Quote"));
        game.Execute("tap UIManager.StartGame");
        // StartGame loads W1L1. Each swipe down loses and RePlay restarts it, four times, before
        // the two winning swipes.
        for (int replay = 0; replay < 4; replay++) { game.Execute("swipe down"); game.Execute("tap GameManager.RePlay"); }
        game.Execute("swipe up");
        game.Execute("swipe up");
        // Winning W1L1 adds one more hint point, so 11 becomes 12.
        Assert.Equal(12, DataManager.instance.GetHintPoint());
        game.Quit();
        // The file is read after Quit so the written save is what gets checked. It shows 3 coins:
        // 2 from W1L0 and 1 from W1L1.
        var save = FileData.LoadFile<GameData>(DataManager.DATA_GAME_FILE).data;
        Assert.Equal(3, save["Coin"]);
        Assert.Contains("w1.1", (List<string>)save["levelunlock"]);
    }

    public static void NextLevelAndExit()
    {
        var game = Isolated.Play("swipe up", "swipe up", "swipe up", "tap UIManager.StartGame");
        Assert.Equal("W1L1", LevelManager.Instance.LoadingLevel);
        Assert.Equal(GameState.Playing, GameManager.gameState);
        game.Execute("tap UIManager.Exit");
        Assert.Equal(GameState.None, GameManager.gameState);
        Assert.True(Shown("MainMenu"));
        // Exit unloads the level, so Piece cannot be used after this point.
        Assert.Null(LevelManager.Instance.data);
    }

    public static void Hints()
    {
        var game = Isolated.Play("tap GameManager.UseHint");
        var checkpoints = HintSystem.Instance.checkpoints;
        // One hint reveals only the second of the two checkpoints, so hints are shown from last to
        // first. It costs one point: 10 becomes 9.
        Assert.Equal(new[] { false, true }, checkpoints.Select(c => c.IsShown));
        Assert.Equal(9, DataManager.instance.GetHintPoint());
        Assert.Equal("9", Text("TextRemainingHint"));
        game.Execute("swipe up");
        // After one move both checkpoints are shown and the balance is 8.
        Assert.Equal(new[] { true, true }, checkpoints.Select(c => c.IsShown));
        Assert.Equal(8, DataManager.instance.GetHintPoint());
        DataManager.instance.SetHintPoint(0);
        game.Execute("tap GameManager.UseHint");
        // With 0 hint points, UseHint opens the hint purchase panel.
        Assert.True(Shown("PurchaseHint"));
    }

    public static void Camera()
    {
        var game = Isolated.Play();
        var level = LevelManager.Instance.data.transform;
        // The width of the level's first child mesh is measured against the camera's distance to
        // the level root.
        float size = level.GetChild(0).GetComponent<MeshFilter>().mesh.bounds.size.x;
        // UnityEngine.Camera is written in full because inside this class the name Camera refers
        // to the Camera test method.
        float distance = Vector3.Distance(UnityEngine.Camera.main.transform.position, level.position);
        // The expected field of view is 2·atan(width / distance) in degrees, plus 10. For example,
        // width 2 and distance 10 give 2·11.31 + 10 = 32.6. Both values are compared to one
        // decimal place.
        Assert.Equal(2 * Mathf.Atan(size / distance) * Mathf.Rad2Deg + 10, CameraFollow.Instance.fieldOfView, 1);
        float yaw = CameraRotation.Instance.transform.eulerAngles.y;
        game.Execute("tap CameraRotation.ButtonClick 1");
        // The precision of 0 rounds both yaws to whole degrees, so the rotation must change the
        // yaw by at least about half a degree.
        Assert.NotEqual(yaw, CameraRotation.Instance.transform.eulerAngles.y, 0);
        Assert.Contains("camera: yaw 187,", game.Display());
        // The rotation must have finished, since isRotation is false right after the tap.
        Assert.False(CameraRotation.isRotation);
        float fitted = CameraFollow.Instance.fieldOfView;
        game.Execute("pinch out");
        Assert.True(CameraFollow.Instance.fieldOfView < fitted);
        // ToggleEye stores 0 under CameraIsLocked. After that, a roll moves the camera target and
        // narrows the view again.
        game.Execute("tap CameraController.ToggleEye");
        Assert.Equal(0, PlayerPrefs.GetInt("CameraIsLocked"));
        var target = CameraController.Instance.transform.position;
        float zoom = CameraFollow.Instance.fieldOfView;
        game.Execute("swipe up");
        Assert.NotEqual(target, CameraController.Instance.transform.position);
        Assert.True(CameraFollow.Instance.fieldOfView < zoom);
    }

    public static void CharacterShop()
    {
        var game = Isolated.Play("tap UIManager.Exit");
        // Unlocking Ghost takes the 25 coins down to 5, so Ghost costs 20.
        DataManager.instance.SetCoin(25);
        game.Execute("tap UIManager.OpenShop");
        game.Execute("swipe left");
        Assert.Equal("Ghost", Text("CharacterName"));
        game.Execute("tap CharacterShop.UnlockCharacterButton");
        Assert.True(DataManager.instance.CheckUnlockCharacter("ghost"));
        Assert.Equal(5, DataManager.instance.GetCoin());
        // The selection is saved while Ghost is shown. Swiping on to Fox afterwards does not
        // change it, so the player wears GhostSkin.
        game.Execute("tap ScrollRectSnap_CS.SaveCharacterSelected");
        game.Execute("swipe left");
        game.Execute("tap CharacterShop.UnlockCharacterButton");
        // Fox is not bought with coins: its unlock goes through the social popup, and answering
        // Yes unlocks it.
        Assert.True(Shown("SocialPopup"));
        game.Execute("tap Yes");
        Assert.True(DataManager.instance.CheckUnlockCharacter("fox"));
        game.Execute("tap UIManager.ShopBack");
        game.Execute("tap UIManager.StartGame");
        Assert.Equal("GhostSkin(Clone)", PlayerControl.Instance.transform.GetChild(1).name);
    }

    public static void CharacterFound()
    {
        var game = Isolated.Play("swipe up", "swipe left");
        Assert.NotNull(Object.FindObjectOfType<UnlockCharacterUI>());
        // The rescue piece is hidden once the character is found, but panda stays locked until the
        // level is won.
        Assert.False(Piece("Rescue").gameObject.activeSelf);
        Assert.False(DataManager.instance.CheckUnlockCharacter("panda"));
        foreach (var swipe in new[] { "right", "up", "up" }) game.Execute("swipe " + swipe);
        Assert.Equal(GameState.Win, GameManager.gameState);
        Assert.True(DataManager.instance.CheckUnlockCharacter("panda"));
        // Winning unlocks panda, selects it and enables the new-character badge.
        Assert.Equal("panda", PlayerPrefs.GetString("CharacterSelected"));
        Assert.True(NewCharacter.Instance.GetComponent<Image>().enabled);
    }

    public static void Options()
    {
        // Each "set" command writes a value into the named UI control, as the player would.
        var game = Isolated.Play("tap UIManager.OptionButton", "set ToggleMusic false", "set ToggleEffect false",
            "set ToggleWeather false", "set ToggleShadow false", "set SwipeSlider 150");
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { OptionUI.KEY_MUSIC, OptionUI.KEY_EFFECT, OptionUI.KEY_WEATHER, OptionUI.KEY_SHADOW }.Select(PlayerPrefs.GetInt));
        Assert.Equal(0, SoundManager.instance.backGroundSound.volume);
        Assert.Equal(0, SoundManager.instance.volSFX);
        Assert.Equal(ShadowQuality.All, QualitySettings.shadows);
        // The slider value becomes the player's drag limit for a swipe.
        Assert.Equal(150, PlayerControl.Instance.limitDrag);
        game.Execute("tap UIManager.Exit");
        game.Execute("tap UIManager.StartGame");
        // The weather setting takes effect in a level started after the change: no weather child
        // is active.
        Assert.DoesNotContain(GameObject.Find("Weather").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
    }

    public static void Feedback()
    {
        var game = Isolated.Play("tap UIManager.Exit", "tap UIManager.About", "set Message too short", "tap MailFeedback.Send");
        // "too short" is under 20 characters, so sending is refused with a message in the field
        // and no coins are paid.
        Assert.Contains("Message \"Please enter more than 20 characters!\"", game.Display());
        Assert.Equal(0, DataManager.instance.GetCoin());
        game.Execute("set Message the cube rolls well on my phone");
        game.Execute("tap MailFeedback.Send");
        Assert.Equal(CoinTable.SendMailCoin, DataManager.instance.GetCoin());
        // A valid send pays SendMailCoin once and replaces the message with a thank-you text.
        Assert.Equal("Thank you very much! ^^", GameObject.Find("Message").GetComponent<InputField>().text);
        Assert.Contains("entry.798276066 = the cube rolls well on my phone", Log);
        game.Execute("tap MailFeedback.Send");
        game.Execute("tap ButtonSend");
        Assert.Equal(CoinTable.SendMailCoin, DataManager.instance.GetCoin());
        // Splitting on the marker gives one piece more than its occurrences, and Skip(1) removes
        // that extra piece. So Single passes only if the form was posted once, despite the two
        // later taps.
        Assert.Single(Log.Split("entry.798276066").Skip(1));
    }

    public static void RewardedVideo()
    {
        var game = Isolated.Play("tap AdMob.BuyCoin");
        // The first coin ad is served through AdMob and pays coinFree. The second goes through
        // UnityAds and pays coinFree again.
        Assert.Equal(CoinTable.coinFree, DataManager.instance.GetCoin());
        Assert.Contains("WATCHADAdmob", Log);
        game.Execute("tap AdMob.BuyCoin");
        Assert.Equal(2 * CoinTable.coinFree, DataManager.instance.GetCoin());
        Assert.Contains("WATCHADUnityAds", Log);
        game.Execute("swipe down");
        game.Execute("tap AdMob.SaveMe");
        Assert.Equal(GameState.Playing, GameManager.gameState);
        // Reviving through an ad leaves the save-me count at 3 and puts the player back at the
        // start position.
        Assert.Equal(3, DataManager.instance.GetSaveMe());
        Near(new Vector3(0, 0.5f, 0), Player);
        // Split length minus one counts occurrences: two AdMob markers give three pieces, and 3 −
        // 1 = 2.
        Assert.Equal(2, Log.Split("WATCHADAdmob").Length - 1);
    }

    public static void Screenshot()
    {
        var game = Isolated.Play("tap SnapshotShare.CaptureInGame");
        var png = File.ReadAllBytes(SnapshotShare.FilePath);
        // The file must begin with the expected four header bytes, so a file that exists but holds
        // other data fails.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.True(Shown("CaptureInGame"));
        Assert.DoesNotContain("out of bounds", Log);
        game.Execute("tap SnapshotShare.Share");
        // Share hides the capture panel and logs the shared file's path.
        Assert.False(Shown("CaptureInGame"));
        Assert.Contains("[NativeShare] " + SnapshotShare.FilePath, Log);
    }

    public static void LevelMap()
    {
        var game = Isolated.Play("swipe up", "swipe up", "swipe up", "tap UIManager.Exit");
        Assert.Equal("Number2(Clone)", GameObject.Find("Level1").transform.GetChild(0).name);
        // After winning W1L0 the buttons are yellow for a won level, white for the next open level
        // and gray for a locked level.
        Assert.Equal(new[] { Color.yellow, Color.white, Color.gray }, new[] { "Level0", "Level1", "Level2" }.Select(b => GameObject.Find(b).GetComponent<MeshRenderer>().material.color));
        game.Execute("tap Level2");
        // A locked level's button does nothing, and the state stays None.
        Assert.Equal(GameState.None, GameManager.gameState);
        game.Execute("tap Level1");
        Assert.Equal(GameState.Playing, GameManager.gameState);
        Assert.Equal("W1L1", LevelManager.Instance.LoadingLevel);
        game.Execute("tap UIManager.Exit");
        Assert.Equal(-200, GameObject.Find("Panel").transform.localPosition.x, 0);
        Assert.Equal(Color.yellow, GameObject.Find("Level1").GetComponent<MeshRenderer>().material.color);
        game.Execute("wait 1");
        // Passes if at least one of the three buttons has a y scale other than 100 after a second.
        Assert.Contains(new[] { "Level0", "Level1", "Level2" }, b => GameObject.Find(b).transform.localScale.y != 100);
    }

    public static void WorldDownload()
    {
        Isolated.Play("tap UIManager.Exit", "tap ItemWorldDownLoad.OnClick");
        // OnClick writes the downloaded bundle as world2.cr in persistentDataPath and hides the
        // list item.
        Assert.Equal("placeholder world bundle\n", File.ReadAllText(Path.Combine(Application.persistentDataPath, "world2.cr")));
        Assert.False(Shown("WorldItem"));
        LevelManager.Instance.DeleteData();
        // DeleteData removes the downloaded world file.
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "world2.cr")));
    }

    public static void Tutorials()
    {
        var game = Isolated.Play("tap Guides.Init");
        Assert.NotNull(Guides.instance.transform.Find("GuideSwipe(Clone)"));
        // Completing step 0 stores 1 under GuideSwipe, so the next Init shows the rotate guide
        // instead.
        game.Execute("tap Guides.EventComplete 0");
        Assert.Equal(1, PlayerPrefs.GetInt("GuideSwipe"));
        game.Execute("tap Guides.Init");
        Assert.NotNull(Guides.instance.transform.Find("GuideRotate(Clone)"));

        Assert.DoesNotContain(GameObject.Find("Weather").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
        Assert.True(Piece("Guideline").gameObject.activeSelf);
        game.Execute("swipe up");
        game.Execute("wait 4");
        // The guideline stays visible until after a move and a four-second wait.
        Assert.False(Piece("Guideline").gameObject.activeSelf);

        // Entries starting with "tap" are passed unchanged, and the others get the "swipe "
        // prefix.
        foreach (var swipe in new[] { "up", "up", "tap UIManager.StartGame" }) game.Execute(swipe.StartsWith("tap") ? swipe : "swipe " + swipe);
        Assert.True(GameObject.Find("NoticeHint").GetComponent<Image>().enabled);
    }

    public static void DebugMode()
    {
        // The debug button clears all saved files and the swipe setting.
        Isolated.Play("swipe up", "tap DebugButton");
        Assert.Empty(FileData.GetNamesFile());
        Assert.False(PlayerPrefs.HasKey(OptionUI.KEY_SWIPE));
    }

    public static void LevelState()
    {
        var game = Isolated.Play("tap LevelState.Init w1.0", "swipe up", "swipe up", "tap LevelState.SaveState");
        // Single keeps the one Mover whose exact type is Mover, leaving out derived types. It
        // throws if there are zero or several.
        var platform = Object.FindObjectsOfType<Mover>().Single(m => m.GetType() == typeof(Mover)).transform;
        var state = FileData.LoadFile<DataState>("w1.0");
        Assert.Contains(state.data, s => s.id == "0_Mover" || s.id == "0_LoopMover");
        game.Execute("tap GameManager.RePlay");
        game.Execute("tap LevelState.Init w1.0");
        // RePlay resets the level; then Init restores the player position stored by SaveState.
        Near(new Vector3(state.pointPlayerX, state.pointPlayerY, state.pointPlayerZ), Player);
        Assert.Equal(-2, platform.position.x, 1);
        game.Execute("tap LevelState.ResetState");
        // ResetState leaves the state file without data.
        Assert.Null(FileData.LoadFile<DataState>("w1.0").data);
    }

    public static void Displays()
    {
        var game = Isolated.Play("swipe up", "swipe right");
        // After one swipe up and one right: coins 1, steps 2.
        Assert.Equal(new[] { "1", "2" }, new[] { Text("InGameCoinText"), Text("StepText") });
        Assert.Contains(Host.guiLabels, l => l.EndsWith("fps)"));
        Assert.Contains("Debugger ready.", Text("Debugger"));
        Assert.Equal(Object.FindObjectOfType<ColorBackground>().material.color, Object.FindObjectOfType<BackgroundMesh>().GetComponent<MeshRenderer>().material.color);
        var corners = new[] { new Vector2(1, 1), new Vector2(0, 1), new Vector2(1, 0), new Vector2(0, 0) };
        // The background mesh's UV corners must come in this exact order: (1,1), (0,1), (1,0),
        // (0,0).
        Assert.Equal(corners, Object.FindObjectOfType<BackgroundMesh>().GetComponent<MeshFilter>().mesh.uv);
        Assert.True(GameObject.Find("Weather").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf) <= 1);
        game.Execute("swipe up");
        // The third move loses, and the revive counter shows the 3 save-mes.
        Assert.Equal("3", Text("ReviveCount"));
        DataManager.instance.SavePricePurchase(new Dictionary<string, string> { { "saveme", "$1.99" } });
        DataManager.instance.SetSaveMe(0);
        game.Execute("tap GameManager.SaveMeOfCoin");
        // With no save-mes, the revive offer shows the stored store price for "saveme".
        Assert.Equal("$1.99", Text("PriceText"));
    }
}
