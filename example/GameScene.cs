// The game's scene, built in code as a Unity scene file would hold it: the game's own components
// with the inspector values they need, and the objects that the scripts look up or dereference.
// Art is a blank placeholder: boxes, empty sprites and clips. Levels lie on a grid of unit tiles:
// column c is x = -c and row r is z = -r, so a swipe right goes to c + 1 and a swipe up to r + 1.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole game scene in code inside one Host.Load callback: the manager components with
/// their inspector values, the player, the camera rig, the canvas panels, a 3D level map and three
/// level prefabs. Build fills the shared _box mesh first, because Box, Placeholder and the player
/// model all reuse it. Small helpers stack on one another: Make creates an object, Box adds a mesh,
/// renderer and collider, and Floor and OnTile place boxes on a tile through Cell. Ui and Panel
/// build canvas elements. The order of steps matters: GameManager and CharacterShop must exist
/// before BuildUi reads them, and BuildUi must run before BuildLevelMap looks up its MainMenu
/// panel.
/// </summary>
public static class GameScene
{
    /// <summary>The level server (LevelManager.pathServer) and the feedback form (MailFeedback) that the stand-ins answer.</summary>
    public const string Server = "http://levels.example/android/";
    public const string FeedbackForm = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";
    /// <summary>
    /// Set at the top of Build; every box, placeholder and the player model share this one
    /// instance.
    /// </summary>
    static Mesh _box;

    /// <summary>
    /// The position is local to the parent, or world space when parent is null. Objects made
    /// inactive stay out of reach of GameObject.Find until they are shown.
    /// </summary>
    static GameObject Make(string name, GameObject parent, Vector3 position = default, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = position;
        go.transform.localScale = Vector3.one;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>A box with a renderer and a collider.</summary>
    static GameObject Box(string name, GameObject parent, Vector3 position, bool trigger = false, string tag = "Untagged")
    {
        var go = Make(name, parent, position);
        go.tag = tag;
        Add<MeshFilter>(go).mesh = _box;
        Add<MeshRenderer>(go);
        // With isTrigger set, the collider reports overlaps instead of blocking, so pickups and
        // hazards can be entered.
        Add<BoxCollider>(go).isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// For example, Cell(2, 3, 0.5f) gives (-2, 0.5, -3). A negative column lands on positive x:
    /// Cell(-1, 0, 0.5f) gives (1, 0.5, 0), the side used for the wall and the rescue tile.
    /// </summary>
    static Vector3 Cell(int col, int row, float y) { return new Vector3(-col, y, -row); }

    /// <summary>
    /// At y -0.5 the unit box's top face is at y 0, which is the surface that OnTile objects (y
    /// 0.5) and the player's cube rest on.
    /// </summary>
    static GameObject Floor(GameObject level, int col, int row, string name = "Tile") { return Box(name, level, Cell(col, row, -0.5f)); }

    /// <summary>A trigger box standing on the tile at (col, row), where the player's cube goes.</summary>
    static GameObject OnTile(GameObject level, string name, int col, int row, string tag = "Untagged")
    {
        return Box(name, level, Cell(col, row, 0.5f), true, tag);
    }

    /// <summary>
    /// A RectTransform is added before T so the element is a UI object. Selectables (Button,
    /// Toggle, Slider, InputField) also get an Image as their graphic. Ui&lt;Image&gt; is not a
    /// Selectable, so it gets only the one Image that T adds.
    /// </summary>
    static T Ui<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        var go = Make(name, parent, default, active);
        Add<RectTransform>(go);
        if (typeof(Selectable).IsAssignableFrom(typeof(T))) Add<Image>(go);
        return Add<T>(go);
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Ui<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Panels start hidden unless active is passed; only MainMenu, ButtonsBottom, SocialPopup and
    /// its Box are built shown.
    /// </summary>
    static GameObject Panel(string name, GameObject canvas, bool active = false) { return Ui<Image>(name, canvas, active).gameObject; }

    /// <summary>
    /// A Host prefab drawn with the shared box, used for character skins and the level map's number
    /// pieces.
    /// </summary>
    static GameObject Placeholder(string name)
    {
        var prefab = Host.Prefab(name);
        Add<MeshFilter>(prefab).mesh = _box;
        Add<MeshRenderer>(prefab);
        return prefab;
    }

    /// <summary>
    /// Only two opposite corners are stored as vertices and no triangles are set, so the mesh
    /// carries an extent from min to max and draws nothing.
    /// </summary>
    static Mesh BoxMesh(Vector3 min, Vector3 max)
    {
        var mesh = new Mesh();
        mesh.vertices = new[] { min, max };
        return mesh;
    }

    public static void Build()
    {
        // Built before Host.Load so the mesh exists before any helper inside the callback runs.
        _box = BoxMesh(new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f));
        Host.Load(() =>
        {
            var canvas = Make("Canvas", null);
            Add<Canvas>(canvas);
            Add<CanvasScaler>(canvas);
            var managers = Make("Managers", null);
            var light = Make("Directional Light", null);
            Add<Light>(light);

            var effects = Add<EffectManager>(managers);
            effects.pointEndEffect = Host.Prefab("PointEndEffect");
            effects.dieEffect = Host.Prefab("DieEffect");
            effects.dieByWater = Host.Prefab("DieByWater");
            effects.dieByBullet = Host.Prefab("DieByBullet");
            effects.fallGround = Host.Prefab("FallGround");
            effects.effectUnlock = Host.Prefab("EffectUnlock");

            var sound = Add<SoundManager>(managers);
            sound.audioSource = managers.GetComponent<AudioSource>();
            sound.backGroundSound = Add<AudioSource>(managers);
            sound.AmbientMusics = new List<AudioClip> { new AudioClip() };
            // The chained assignment sets both music and effect volume to 1.
            sound.volMusic = sound.volSFX = 1;

            Add<GameManager>(managers);
            Add<DataManager>(managers);
            var levels = Add<LevelManager>(managers);
            levels.testLocal = true;
            // The single world is named "w1", the same name that LevelButton.worldName and each
            // EndPoint's LevelData use. Its levels are the three prefabs from Levels.
            levels.worlds = new List<World> { new World { name = "w1", lightWorld = Host.Prefab("WorldLight"), soundBackGround = new AudioClip(), levels = Levels() } };
            Add<Swarm>(managers);
            Add<CoinTable>(managers);
            Add<Analytic>(managers);
            Add<UnityAds>(managers);
            Add<Purchaser>(managers);
            Add<HintSystem>(managers);
            Add<FPSDisplay>(managers);
            var shop = Add<CharacterShop>(managers);
            // The key "panda" here matches the CharacterReward key placed in level 1.
            shop.characters = new List<Character>
            {
                Character("Cube", "cube", TypeExchange.Coin, 0),
                Character("Ghost", "ghost", TypeExchange.Coin, 20),
                Character("Fox", "fox", TypeExchange.ShareFaceBook, 0),
                Character("Bird", "bird", TypeExchange.ShareTwitter, 0),
                Character("Panda", "panda", TypeExchange.UnLockLevel, 0),
            };
            var guides = Add<Guides>(Make("Guides", null));
            guides.isActive = true;
            guides.events = new List<GuideEvent>
            {
                new GuideEvent { nameEvent = "GuideSwipe", uiEvent = Host.Prefab("GuideSwipe") },
                new GuideEvent { nameEvent = "GuideRotate", uiEvent = Host.Prefab("GuideRotate") },
            };

            var weather = Make("Weather", null);
            Add<Weather>(weather);
            // Rain, Snow and Fog are created as inactive children of Weather.
            foreach (var kind in new[] { "Rain", "Snow", "Fog" }) Make(kind, weather, default, false);
            var background = Make("Background", null);
            Add<BackgroundMesh>(background);
            Add<ColorBackground>(background).material = new Material(Shader.Find("Unlit/Color")) { color = new Color(0.2f, 0.4f, 0.8f) };

            var player = Make("Player", null);
            player.tag = "Player";
            // At 0.8 the collider stays inside one unit cell, with a 0.1 margin on each side.
            Add<BoxCollider>(player).size = new Vector3(0.8f, 0.8f, 0.8f);
            var control = Add<PlayerControl>(player);
            control.fallSpeed = 10;
            Add<PlayerState>(player);
            // Shadow must be created before Model, because Session.Display reads the player's
            // second child (index 1) as the character shown.
            Add<SpriteRenderer>(Make("Shadow", player));
            var model = Make("Model", player);
            Add<MeshFilter>(model).mesh = _box;
            Add<MeshRenderer>(model);

            var target = Make("CameraTarget", null);
            var rig = Make("CameraRig", null);
            var pivot = Make("Pivot", rig);
            Add<CameraRotation>(pivot);
            // The camera sits 8 up and 8 back from the pivot. LookRotation of (0, -8, 8) aims it
            // straight back at the pivot's origin, 45 degrees down.
            var cameraObject = Make("Main Camera", pivot, new Vector3(0, 8, -8));
            cameraObject.tag = "MainCamera";
            cameraObject.transform.rotation = Quaternion.LookRotation(new Vector3(0, -8, 8));
            Add<Camera>(cameraObject);
            Add<Kino.AnalogGlitch>(cameraObject);
            var follow = Add<CameraFollow>(rig);
            // The follow chain runs player → CameraTarget (CameraController, speed 5) → CameraRig
            // (CameraFollow), and the Pivot it turns carries the camera.
            follow.targetFollow = target.transform;
            follow.cameraRotation = pivot.transform;
            var cameraController = Add<CameraController>(target);
            cameraController.target = player.transform;
            cameraController.speed = 5;
            cameraController.ActiveCameraButton = new Sprite { name = "EyeOpen" };
            cameraController.DeactiveCameraButton = new Sprite { name = "EyeClosed" };
            cameraController.EyeButton = Ui<Button>("EyeButton", canvas);

            // BuildUi must come first: BuildLevelMap finds "MainMenu" under the canvas, and that
            // panel only exists once BuildUi has made it.
            BuildUi(canvas, managers, player);
            BuildLevelMap(canvas.transform.Find("MainMenu").gameObject);
        });
    }

    /// <summary>
    /// Each character's model is a placeholder named after it plus "Skin"; price goes into
    /// infinitePrice.
    /// </summary>
    static Character Character(string name, string key, TypeExchange exchange, int price)
    {
        var model = Placeholder(name + "Skin");
        return new Character { name = name, keyStore = key, typeExchange = exchange, infinitePrice = price, character = model };
    }

    static void BuildUi(GameObject canvas, GameObject managers, GameObject player)
    {
        var ui = Add<UIManager>(managers);
        ui.fade = Ui<Image>("Fade", canvas, false);
        Ui<Button>("DebugButton", canvas);
        Add<Debugger>(Label("Debugger", canvas).gameObject);
        Add<NewCharacter>(Ui<Image>("NewCharacterNotice", canvas).gameObject);

        ui.main = Panel("MainMenu", canvas, true);
        Ui<Button>("ButtonPlay", ui.main);
        var world = Make("WorldItem", ui.main);
        Label("WorldName", world, "world2");
        Add<ItemWorldDownLoad>(world).name = "world2";
        ui.buttonsBottom = Panel("ButtonsBottom", canvas, true);
        ui.coinText = Panel("CoinUImain", canvas, false);
        var coins = Label("CoinText", ui.coinText, "0");

        ui.inGame = Panel("InGame", canvas);
        // The listener is bound to the GameManager added in Build, so that component must be on
        // managers before BuildUi runs.
        Ui<Button>("ButtonShowHint", ui.inGame).onClick.AddListener(managers.GetComponent<GameManager>().UseHint);
        Label("TextRemainingHint", ui.inGame);
        var inGameCoins = Label("InGameCoinText", ui.inGame, "0");
        var step = Label("StepText", ui.inGame, "0");
        // CountStep writes into the same label it is attached to.
        Add<CountStep>(step.gameObject).step = step;
        ui.contentInventory = Make("Inventory", ui.inGame).transform;
        // The inventory item prefab gets a RectTransform and an Image so that its copies behave as
        // UI elements under Inventory.
        ui.itemInventory = Host.Prefab("InventoryItem");
        Add<RectTransform>(ui.itemInventory);
        Add<Image>(ui.itemInventory);
        var notice = Ui<Image>("NoticeHint", ui.inGame);
        var noticeHint = Add<NoticeHint>(notice.gameObject);
        noticeHint.showMode = NoticeHint.ShowMode.ShowOnce;
        noticeHint.showOnceAtLevel = "W1L2";

        ui.rotationCamera = Panel("RotationCamera", canvas);
        Ui<Image>("Compass", ui.rotationCamera);

        ui.gameOverTable = Panel("GameOver", canvas);
        var revives = Label("ReviveCount", ui.gameOverTable);
        // SaveMe writes its count into the label it sits on.
        Add<SaveMe>(revives.gameObject).saveMe = revives;
        var admob = Add<AdMob>(managers);
        admob.buttonVideo = Ui<Button>("ButtonVideo", ui.gameOverTable);
        admob.buttonVideo.onClick.AddListener(admob.SaveMe);
        admob.buttonBuyCoin = Ui<Button>("ButtonBuyCoin", ui.main);
        admob.bonus = Ui<Image>("Bonus", ui.main).gameObject;

        ui.winTable = Panel("Win", canvas);
        var win = Add<WinUI>(ui.winTable);
        win.reviewText = Label("ReviewText", ui.winTable);
        win.reviewProcess = Ui<Image>("ReviewProcess", ui.winTable);
        win.nextLevel = Ui<Button>("ButtonNextLevel", ui.winTable);
        win.quote = Label("Quote", ui.winTable);
        win.heartCount = Label("HeartCount", ui.winTable);
        win.heartIcon = Ui<Image>("HeartIcon", ui.winTable);
        // Quotes and WinUI share the one Quote label.
        var quotes = Add<Quotes>(win.quote.gameObject);
        quotes.quote = win.quote;

        ui.aboutTable = Panel("About", canvas);
        var mail = Add<MailFeedback>(ui.aboutTable);
        mail.bonus = Ui<Image>("MailBonus", ui.aboutTable).gameObject;
        mail.sendButton = Ui<Button>("ButtonSend", ui.aboutTable);
        mail.sendButton.onClick.AddListener(mail.Send);
        mail.coinFree = Ui<Button>("ButtonCoinFree", ui.aboutTable);
        mail.message = Ui<InputField>("Message", ui.aboutTable);

        ui.shop = Panel("Shop", canvas);
        var snap = Add<ScrollRectSnap_CS>(ui.shop);
        snap.playButton = Ui<Button>("ButtonSelect", ui.shop).gameObject;
        snap.unlockButton = Ui<Button>("ButtonUnlock", ui.shop).gameObject;
        Label("UnlockText", snap.unlockButton);
        snap.nameCharacter = Label("CharacterName", ui.shop);
        snap.panel = Add<RectTransform>(Make("ShopPanel", ui.shop));
        snap.center = Add<RectTransform>(Make("ShopCenter", ui.shop));
        snap.itemDistance = 300;
        snap.speed = 50;
        // The shop's scroll view is handed to the CharacterShop that Build added earlier.
        managers.GetComponent<CharacterShop>().scrollUI = snap;

        ui.optionTable = Panel("Option", canvas);
        var options = Add<OptionUI>(ui.optionTable);
        options.toggleSound = Ui<Toggle>("ToggleMusic", ui.optionTable);
        options.toggleAudio = Ui<Toggle>("ToggleEffect", ui.optionTable);
        options.toggleWeather = Ui<Toggle>("ToggleWeather", ui.optionTable);
        options.toggleShadow = Ui<Toggle>("ToggleShadow", ui.optionTable);
        options.swipe = Ui<Slider>("SwipeSlider", ui.optionTable);
        // Each setter takes no argument, so these lambdas drop the new toggle or slider value.
        options.toggleSound.onValueChanged.AddListener(on => options.SetMusicVolume());
        options.toggleAudio.onValueChanged.AddListener(on => options.SetEffectVolume());
        options.toggleWeather.onValueChanged.AddListener(on => options.SetWeather());
        options.toggleShadow.onValueChanged.AddListener(on => options.SetShadow());
        options.swipe.onValueChanged.AddListener(value => options.SetSwipe());

        ui.purchaseTable = Panel("Purchase", canvas);
        Ui<Button>("ButtonBuySaveMe", ui.purchaseTable);
        var price = Add<PricePurchase>(ui.purchaseTable);
        price.price = Label("PriceText", ui.purchaseTable, "$0.99");
        price.keyStore = "saveme";
        ui.purchaseHintTable = Panel("PurchaseHint", canvas);
        // Coin counts are written to two labels: the main-menu CoinText and the in-game
        // InGameCoinText made above.
        ui.coinTexts = new[] { coins, inGameCoins };

        var snapshot = Add<SnapshotShare>(managers);
        var captureMain = Panel("CaptureMain", canvas);
        snapshot.captureMain = captureMain;
        snapshot.captureInGame = Panel("CaptureInGame", canvas);
        // The first image is the CaptureMain panel's own Image, made by Panel through Ui<Image>.
        // The second is a frame inside CaptureInGame.
        snapshot.images = new[] { captureMain.GetComponent<Image>(), Ui<Image>("CaptureFrame", snapshot.captureInGame) };

        var social = Panel("SocialPopup", canvas, true);
        var box = Panel("Box", social, true);
        Label("Text", box);
        Ui<Button>("Yes", box);
        Ui<Button>("No", box);
        Add<SocialPopupUI>(social);

        var unlock = Host.Prefab("UnlockCharacterUI");
        Add<RectTransform>(unlock);
        Add<Image>(unlock);
        var rescue = Add<UnlockCharacterUI>(unlock);
        rescue.pointGen = Make("PointGen", unlock).transform;
        rescue.text = Label("Text", unlock).gameObject;
        Make("SunPulse", unlock);
        ui.unlockCharacterUI = unlock;
    }

    static void BuildLevelMap(GameObject menu)
    {
        // The map sits 100 units above the levels and has its own camera on a rig 15 units behind
        // it.
        var mapRig = Make("MapRig", menu, new Vector3(0, 100, -15));
        var mapCamera = Make("MapCamera", mapRig);
        Add<Camera>(mapCamera);
        Add<CameraUI>(mapCamera);
        var map = Make("LevelMap", menu, new Vector3(0, 100, 0));
        // At scale 0.01, one map unit is 0.01 world units. A button scaled 100 is therefore one
        // world unit wide, and the 200-unit spacing becomes 2 world units.
        map.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        var panel = Add<RectTransform>(Make("Panel", map));
        var row = Make("Row", panel.gameObject);
        var numbers = new List<GameObject>();
        // Four number pieces are made, 0 to 3 inclusive.
        for (int i = 0; i <= 3; i++) numbers.Add(Placeholder("Number" + i));
        var buttons = new GameObject[3];
        for (int i = 0; i < buttons.Length; i++)
        {
            // The buttons sit at x 0, 200 and 400 in Row's space, which matches
            // Scrollview3D.itemDistance of 200.
            var button = Box("Level" + i, row, new Vector3(i * 200, 0, 0));
            button.transform.localScale = new Vector3(100, 100, 100);
            Add<RectTransform>(button);
            var level = Add<LevelButton>(button);
            level.worldName = "w1";
            // Level names are indices as text, "0" to "2". They are the same strings the end
            // points pass on: Level1's end leads to "1" and Level2's to "2".
            level.levelName = i.ToString();
            buttons[i] = button;
        }
        Add<CreateLevelButton>(map).numberList = numbers;
        var animation = Add<AnimationButtonLevel>(map);
        animation.offset = 0.2f;
        animation.speed = 0.01f;
        animation.timeDelay = 0.5f;
        var scroll = Add<Scrollview3D>(map);
        scroll.panel = panel;
        scroll.center = Add<RectTransform>(Make("Center", map));
        scroll.bttn = buttons;
        scroll.itemDistance = 200;
        scroll.speed = 1;
    }

    /// <summary>A level prefab: its ground mesh first (LevelState measures it), the start point and an end point.</summary>
    static GameObject Level(string name, int rows, string next, int cols = 1)
    {
        // The prefab is built as a column of tiles in column 0: start at row 0, floor on rows 0 to
        // rows - 1, and the End tile on row rows.
        var level = Host.Prefab(name);
        Add<LevelState>(level);
        // The bounds run x from -cols to cols, y from -1 to 0 and z from -rows to 1. For Level1
        // (rows 3, cols 3) that is x -3..3 and z -3..1, which covers every tile's cell.
        Add<MeshFilter>(Make("Ground", level)).mesh = BoxMesh(new Vector3(-cols, -1, -rows), new Vector3(cols, 0, 1));
        Make("PlayerPoint", level, Cell(0, 0, 0.5f)).tag = "PlayerPoint";
        for (int r = 0; r < rows; r++) Floor(level, 0, r);
        // With rows 3 the End tile is at z -3, three swipes up from the start at z 0.
        var end = Add<EndPoint>(Floor(level, 0, rows, "End"));
        // A null next leaves nextLevel unset; Level3 is built this way.
        if (next != null) end.nextLevel = new LevelData("w1", next);
        return level;
    }

    static GameObject Coin(GameObject level, int col, int row)
    {
        var coin = OnTile(level, "Coin", col, row, "Coin");
        Add<Coin>(coin);
        return coin;
    }

    static List<GameObject> Levels()
    {
        // Level 1: the way up wins in three swipes; the pieces lie beside it.
        var one = Level("Level1", 3, "1", 3);
        // Both coins lie on the main way, on the same tiles as the two checkpoints below.
        Coin(one, 0, 1);
        Coin(one, 0, 2);
        foreach (int row in new[] { 2, 1 })
        {
            var checkpoint = OnTile(one, "Checkpoint", 0, row);
            Add<SpriteRenderer>(Make("Ground", checkpoint));
            var pointer = Make("Pointer", checkpoint);
            Add<MeshRenderer>(pointer);
            Add<ObjectRotation>(pointer);
            Add<Checkpoint>(checkpoint);
        }
        var guide = Make("Guideline", one, Cell(0, 0, 0.5f));
        Add<SpriteRenderer>(guide);
        Add<Guideline>(guide).Mode = Guideline.OffWhen.Swipe;
        // A solid box at player height on x 1, beside the start, with no trigger.
        Box("Wall", one, Cell(-1, 0, 0.5f));
        Floor(one, -1, 1);
        // The rescue stands on its own tile at column -1, row 1, next to the wall.
        Add<CharacterReward>(OnTile(one, "Rescue", -1, 1)).characterKey = "panda";

        Floor(one, 1, 0);
        // The Key item and the Switch's ITrigger share the id "key", which pairs them.
        Add<Item>(OnTile(one, "Key", 1, 0)).id = "key";
        var trigger = Floor(one, 1, 1, "Switch");
        Add<ITrigger>(trigger).id = "key";
        var bridge = Floor(one, 3, 1, "Bridge");
        var interactive = Add<Interactive>(bridge);
        // The bridge at column 3, row 1 is tied to the switch object through iTrigger.
        interactive.iTrigger = trigger;
        SetMover(interactive, Direction.Left, 1, 10);
        Floor(one, 1, 2);
        OnTile(one, "Enemy", 1, 2, "Finish");
        // Cell(1, -1, -0.5f) places the water trigger at (-1, -0.5, 1), one row below the start
        // row, at floor height.
        Box("Water", one, Cell(1, -1, -0.5f), true, "Water");
        // Elevator and Interactive are passed to SetMover, so both are Movers.
        var elevator = Add<Elevator>(Floor(one, 2, 0, "Lift"));
        SetMover(elevator, Direction.Up, 1, 5);
        SetMover(Add<Mover>(Floor(one, 3, 3, "Platform")), Direction.Left, 2, 10);

        // The bullet starts at x 3 and runs between BulletStart (row 0) and BulletEnd (row 3),
        // both in column -3.
        var bullet = Add<LoopMover>(OnTile(one, "Bullet", -3, 0, "Finish"));
        bullet.boxSize = 3;
        bullet.points = new[] { Make("BulletStart", one, Cell(-3, 0, 0.5f)).transform, Make("BulletEnd", one, Cell(-3, 3, 0.5f)).transform };

        // Level 2 and 3: straight ways; the last end point names no next level.
        var two = Level("Level2", 2, "2");
        Coin(two, 0, 1);
        var three = Level("Level3", 2, null);
        Coin(three, 0, 1);
        return new List<GameObject> { one, two, three };
    }

    /// <summary>
    /// Every mover gets boxSize 3; only direction, count and speed differ per call.
    /// </summary>
    static void SetMover(Mover mover, Direction direction, int count, int speed)
    {
        mover.direction = direction;
        mover.boxSize = 3;
        mover.countMove = count;
        mover.speedMove = speed;
    }
}
