// The rules that the jobs rest on: saves, prices, hints, ranks, pieces, rolls, keys and levels.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static JobTests;

public class RuleTests
{
    public static IEnumerable<object[]> Rules() { return Isolated.Names(typeof(RuleTests)); }

    [Theory, MemberData(nameof(Rules))]
    public void Rule(string name) { Isolated.Run(typeof(RuleTests), name); }

    public static void CorruptSaveStartsAfresh()
    {
        // The save lives under folder/Save/DATA_GAME_FILE. Writing text there that is not a save
        // forces the load to fail.
        var folder = Isolated.NewFolder();
        Directory.CreateDirectory(Path.Combine(folder, "Save"));
        File.WriteAllText(Path.Combine(folder, "Save", DataManager.DATA_GAME_FILE), "not a save");
        new Session(folder);
        Assert.True(DataManager.instance.isFirstInit);
        // An unreadable save is treated as a first run with the defaults 0 coins, 10 hints and 3
        // save-mes, and the problem is logged.
        Assert.Equal(new[] { 0, 10, 3 }, new[] { DataManager.instance.GetCoin(), DataManager.instance.GetHintPoint(), DataManager.instance.GetSaveMe() });
        Assert.Contains("Player Data got problem", File.ReadAllText(Path.Combine(folder, "Player.log")));
        // A missing key returns the type's default, here 0, without throwing.
        Assert.Equal(0, DataManager.instance.GetDataWithKey<int>("missing"));
        Assert.Empty(DataManager.instance.GetInventory());
    }

    public static void CanBuyAtAboveAndBelowTheBalance()
    {
        Isolated.Play("tap UIManager.Exit", "tap UIManager.OpenShop");
        DataManager.instance.SetCoin(5);
        // With 5 coins, buying for 4 succeeds and leaves 1.
        Assert.True(CoinTable.instance.CanBuy(4));
        Assert.Equal(1, DataManager.instance.GetCoin());
        var counter = GameObject.Find("CoinUImain").transform;
        Assert.False(CoinTable.instance.CanBuy(2));
        Assert.Equal(1, DataManager.instance.GetCoin());
        // After one frame the coin counter is no longer at zero, following the refused purchase.
        Host.Frame(Session.FrameTime);
        Assert.NotEqual(Vector3.zero, counter.localPosition);
        // A price equal to the balance is allowed: 1 of 1 leaves 0.
        Assert.True(CoinTable.instance.CanBuy(1));
        Assert.Equal(0, DataManager.instance.GetCoin());
    }

    public static void HintColoursAndTheDownwardOrder()
    {
        var game = Isolated.Play();
        var colours = new Dictionary<int, Color>();
        foreach (int points in new[] { 9, 8, 4, 3 })
        {
            DataManager.instance.SetHintPoint(points);
            HintSystem.Instance.RefreshHintRemaining();
            colours[points] = GameObject.Find("TextRemainingHint").GetComponent<Text>().color;
        }
        // 9 gives green, 8 and 4 give yellow, and 3 gives red, so the colour changes between 9 and
        // 8 and between 4 and 3.
        Assert.Equal(new[] { Color.green, Color.yellow, Color.yellow, Color.red }, colours.Values);
        game.Execute("tap GameManager.UseHint");
        game.Execute("tap GameManager.UseHint");
        game.Execute("tap GameManager.UseHint");
        Assert.Equal(0, HintSystem.Instance.currentHint);
        // Three taps starting from 3 points leave 1, so only two were charged. The two checkpoints
        // are used up and currentHint ends at 0.
        Assert.Equal(1, DataManager.instance.GetHintPoint());
    }

    public static void WinRankText()
    {
        var game = Isolated.Play("swipe up", "swipe up", "swipe up", "wait 3");
        var win = Object.FindObjectOfType<WinUI>();
        // Select is lazy: each Review runs while Assert.Equal enumerates, right before its text is
        // read. Review(coins, 2) gives 0, 1 and 2 of 2 coins.
        var ranks = new[] { 0, 1, 2 }.Select(coins => { win.Review(coins, 2); return win.reviewText.text; });
        Assert.Equal(new[] { "You Made it !", "Well Played !", "Perfect !" }, ranks);
        win.Review(0, 0);
        game.Execute("wait 5");
        // After the wait the text reads "Perfect !" again, even though Review(0, 0) was called.
        Assert.Equal("Perfect !", win.reviewText.text);
        Assert.True(Shown("ButtonNextLevel"));
    }

    public static void MoverGoesOutAndBack()
    {
        var game = Isolated.Play();
        var steps = new List<float>();
        foreach (var swipe in new[] { "right", "left", "right", "left", "right", "left" })
        {
            game.Execute("swipe " + swipe);
            steps.Add((float)System.Math.Round(Piece("Platform").position.x));
        }
        // The platform moves one unit per player move, whatever the direction. Starting at -3 it
        // goes to -1, back to -3, and out again.
        Assert.Equal(new[] { -2f, -1f, -2f, -3f, -2f, -1f }, steps);
    }

    public static void InventoryKeepsItsSnapshot()
    {
        Isolated.Play("swipe right");
        var inventory = PlayerControl.Instance.GetComponent<Inventory>();
        inventory.AddItem("key");
        inventory.SaveItem();
        Assert.True(inventory.CheckItem("key"));
        // After AddItem and SaveItem the list holds a single "key", and "door" is not found.
        Assert.Equal(new[] { "key" }, inventory.item);
        Assert.False(inventory.CheckItem("door"));
        inventory.SaveMe();
        Assert.Equal(new[] { "key", "key" }, inventory.item);
    }

    public static void RollsAreBlockedOrFall()
    {
        var game = Isolated.Play("swipe left");
        Near(new Vector3(0, 0.5f, 0), Player);
        // The left roll is blocked: the position and the step count stay at 0.
        Assert.Equal("0", Text("StepText"));
        game.Execute("swipe right");
        game.Execute("swipe right");
        // Two right rolls climb one level, so y goes to 1.5, compared to one decimal.
        Assert.Equal(1.5f, Player.y, 1);
        game.Execute("swipe left");
        Near(new Vector3(-1, 0.5f, 0), Player);
        Assert.Equal(GameState.Playing, GameManager.gameState);
        game.Execute("swipe up");
        game.Execute("swipe up");
        Assert.Equal(GameState.Lose, GameManager.gameState);
        // Two up rolls fall off the level; the loss spawns DieEffect.
        Assert.Contains("DieEffect(Clone)", Object.FindObjectsOfType<Transform>().Select(t => t.name));
        foreach (var command in new[] { "tap GameManager.RePlay", "swipe right", "swipe down" }) game.Execute(command);
        Assert.Equal(GameState.Lose, GameManager.gameState);
        // After replaying, right then down ends in water with a different death effect.
        Assert.Contains("DieByWater(Clone)", Object.FindObjectsOfType<Transform>().Select(t => t.name));
    }

    public static void CharacterKeysIgnoreCase()
    {
        Isolated.Play();
        // global:: names the type, apart from the JobTests.CharacterShop method that using static
        // brings into scope.
        var shop = global::CharacterShop.Instance;
        Assert.Equal("GhostSkin", shop.GetCharacterWithKey("GHOST").name);
        // An unknown key falls back to CubeSkin.
        Assert.Equal("CubeSkin", shop.GetCharacterWithKey("unknown").name);
        DataManager.instance.UnlockCharacter("Ghost");
        DataManager.instance.UnlockCharacter("ghost");
        Assert.True(DataManager.instance.CheckUnlockCharacter("GHOST"));
        // Keys ignore case: unlocking "Ghost" and "ghost" stores "ghost" once, and "GHOST" is
        // found.
        Assert.Equal(new[] { "cube", "ghost" }, DataManager.instance.GetDataWithKey<List<string>>(DataManager.CHARACTER_UNLOCK_KEY));
    }

    public static void FeedbackNeedsTwentyCharacters()
    {
        // "nineteen characters" is 19 characters and is refused, while "twenty characters ok" is
        // 20 and pays. So 20 is the inclusive minimum.
        var game = Isolated.Play("tap UIManager.Exit", "tap UIManager.About", "set Message nineteen characters", "tap MailFeedback.Send");
        Assert.Equal(0, DataManager.instance.GetCoin());
        game.Execute("set Message twenty characters ok");
        game.Execute("tap MailFeedback.Send");
        Assert.Equal(CoinTable.SendMailCoin, DataManager.instance.GetCoin());
    }

    public static void LastLevelReplaysThePlayingLevel()
    {
        var game = Isolated.Play("swipe up", "swipe up", "swipe up", "tap UIManager.StartGame", "swipe up", "swipe up",
            "tap UIManager.StartGame", "swipe up", "swipe up");
        Assert.Equal(GameState.Win, GameManager.gameState);
        // After W1L0, W1L1 and W1L2 are won there is no next level, so StartGame reloads W1L2.
        Assert.Equal("", LevelManager.Instance.nextLevel.worldName);
        game.Execute("tap UIManager.StartGame");
        Assert.Equal("W1L2", LevelManager.Instance.LoadingLevel);
        Assert.Equal(GameState.Playing, GameManager.gameState);
    }

    public static void ExitWaitsForMovingPieces()
    {
        var game = Isolated.Play();
        // With the controller locked, Exit alone is ignored. The true argument forces the exit.
        PlayerState.isLockController = true;
        game.Execute("tap UIManager.Exit");
        Assert.Equal(GameState.Playing, GameManager.gameState);
        game.Execute("tap UIManager.Exit true");
        Assert.Equal(GameState.None, GameManager.gameState);
    }

    public static void WinningAgainGivesNoReward()
    {
        var game = Isolated.Play("swipe up", "swipe up", "swipe up", "tap UIManager.Exit", "tap Level0");
        Assert.Equal(new[] { 11, 4 }, new[] { DataManager.instance.GetHintPoint(), DataManager.instance.GetSaveMe() });
        foreach (var i in Enumerable.Range(0, 3)) game.Execute("swipe up");
        Assert.Equal(GameState.Win, GameManager.gameState);
        // Replaying a won level pays its coins again (2 becomes 4) but adds no hint point or
        // save-me.
        Assert.Equal(new[] { 11, 4, 4 }, new[] { DataManager.instance.GetHintPoint(), DataManager.instance.GetSaveMe(), DataManager.instance.GetCoin() });
    }

    public static void CompassIgnoresTheDrag()
    {
        var game = Isolated.Play();
        var compass = GameObject.Find("Compass").GetComponent<Image>();
        bool duringDrag = true;
        // The handler records raycastTarget when a turn ends. It starts at true so the check fails
        // if the event never fires.
        PlayerControl.turnEnd += hit => duringDrag = compass.raycastTarget;
        game.Execute("swipe up");
        Assert.False(duringDrag);
        Assert.True(compass.raycastTarget);
    }

    public static void CoinsBeforeTheSavePointStayTaken()
    {
        Isolated.Play("swipe up", "swipe right", "swipe up", "tap GameManager.SaveMeOfCoin");
        Assert.False(Piece("Coin").gameObject.activeSelf);
        Assert.Equal(1, Object.FindObjectOfType<PlayerState>().coin);
        // Piece returns one child named Coin, and the last sibling with that name is a different
        // coin that must still be active.
        Assert.True(Piece("Coin").parent.Cast<Transform>().Where(t => t.name == "Coin").Last().gameObject.activeSelf);
    }
}
