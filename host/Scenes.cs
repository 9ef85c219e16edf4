// The host's scene builders, one per scene of the build list: the objects that each scene file would
// hold, with the real components of src/ and their fields set. Art (materials, sprites, clips, the
// looks of prefabs) is a blank placeholder.
using System.Linq;
using DefaultNamespace;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>The top of the ground, where the runner stands.</summary>
    public const float GROUND = -1.83f;

    /// <summary>
    /// One Sound is made per name in Audio(), each with a blank clip of the same name.
    /// </summary>
    private static readonly string[] SoundNames = { "Move", "Jump", "Slide", "Klaxon1", "Coin", "Struggle", "EnnemyVoice",
        "DestroyMachette", "PickItem", "Click", "BuyItem", "BuyMax", "DailyClaim", "DailyClaim5", "MysteryOpen" };
    /// <summary>
    /// Persos() builds from this list for both the run and the death menu, so both get the same six
    /// characters in the same order.
    /// </summary>
    private static readonly string[] Characters = { "Leon", "SKelly", "Lya", "Joselito", "Oroboy", "Beynal" };
    /// <summary>
    /// One static mixer serves AudioManager and MixManager in every scene, so it outlives scene
    /// loads.
    /// </summary>
    public static readonly AudioMixer Mixer = new AudioMixer { name = "SoundMixer" };

    public static void Register()
    {
        // Clearing first keeps a second Register from adding duplicates. The order gives the build
        // indexes: Loading 0, GameScene 1, DeathMenu 2, TutoScene 3. Program loads index 0 first.
        SceneManager.buildList.Clear();
        SceneManager.buildList.Add(("Loading", Loading));
        // GameScene and TutoScene are built by the same Run. TutoScene only lacks the menu, so it
        // has no MainMenuUIScript, shop or settings.
        SceneManager.buildList.Add(("GameScene", () => Run(true)));
        SceneManager.buildList.Add(("DeathMenu", DeathMenu));
        SceneManager.buildList.Add(("TutoScene", () => Run(false)));
    }

    /// <summary>
    /// SetParent with worldPositionStays false makes position local to the parent. A null parent
    /// leaves the object at the root, where local and world positions are the same.
    /// </summary>
    private static GameObject Obj(string name, GameObject parent = null, Vector3 position = default, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent?.transform, false);
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// The object is made, then deactivated. Anything added to it afterwards sits under an inactive
    /// object.
    /// </summary>
    private static GameObject Hidden(string name, GameObject parent = null)
    {
        GameObject g = Obj(name, parent);
        g.SetActive(false);
        return g;
    }

    private static T With<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// Solid by default. Pick passes trigger true so the runner passes through pickups instead of
    /// hitting them.
    /// </summary>
    private static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 size, string tag = "Untagged", bool trigger = false)
    {
        GameObject g = Obj(name, parent, position, tag);
        var box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return g;
    }

    /// <summary>
    /// An empty named object handed to Engine.Asset, as placeholder art for a prefab.
    /// </summary>
    private static GameObject Prefab(string name) => Engine.Asset(new GameObject(name));

    /// <summary>
    /// Each call makes fresh prefabs and sprites, so the run and the death menu do not share them.
    /// </summary>
    private static Perso[] Persos() => Characters.Select(n => new Perso { Name = n, PersoPrefab = Prefab(n), Avatar = new Sprite { name = n } }).ToArray();

    private static void Audio()
    {
        var audio = With<AudioManager>("AudioManager");
        audio.SoundMixer = Mixer;
        // Every sound plays at volume 1 and pitch 1, and Mix is left null.
        audio.sounds = SoundNames.Select(n => new Sound { name = n, clip = new AudioClip { name = n }, volume = 1f, pitch = 1f }).ToArray();
    }

    private static void Ads(GameObject canvas)
    {
        // The AdScript sits at the root, while its button sits in the canvas. The debug message's
        // tween moves it up 200 units.
        With<AdScript>("Ads").btnRewardVideo = With<Button>("BtnRewardVideo", canvas).gameObject;
        With<DOTweenAnimation>("DebugMessageRewardVideo", canvas).endValue = new Vector3(0, 200, 0);
    }

    private static void Loading()
    {
        GameObject canvas = Obj("Canvas");
        var loader = With<LoadingCircle>("LoadingCircle", canvas);
        // The loading screen is the canvas itself, so hiding it hides the text and both bars.
        loader.loadingScreen = canvas;
        loader.progressText = With<Text>("ProgressText", canvas);
        loader.LoadingBar = With<Image>("LoadingBar", canvas).gameObject;
        loader.RadialBar = Obj("RadialBar", canvas);
    }

    /// <summary>A run: GameScene, with the main menu's panels, or TutoScene without them.</summary>
    private static void Run(bool withMenu)
    {
        // Audio comes first, ahead of every other component of the scene.
        Audio();
        GameObject canvas = Obj("Canvas");
        GameObject manager = Obj("GameManager");
        var game = manager.AddComponent<GameManager>();
        manager.AddComponent<SlotPickManager>();
        game.scoreText = With<Text>("ScoreText", canvas);
        game.coinText = With<Text>("CoinText", canvas);
        game.PieceParticle = Hidden("PieceParticle");
        game.ExploParticle = Hidden("ExploParticle");
        // The struggle chaser is built like the scene's chaser. Its child "playerRamasse" sits 1
        // up and 0.5 ahead of it. Only then is it handed to Engine.Asset as GameManager's prefab.
        GameObject struggler = Chaser("ZekinoStruggle", Vector3.zero);
        Obj("playerRamasse", struggler, new Vector3(0, 1, 0.5f));
        game.zekinoStruggle = Engine.Asset(struggler);
        game.Timeline = With<PlayableDirector>("Timeline").gameObject;
        With<MobileInputSwipe>("MobileInput");
        // Camera height is GROUND + 2.5 = 0.67, and it sits 1.25 behind the runner's start.
        GameObject camera = Obj("Main Camera", null, new Vector3(0, GROUND + 2.5f, -1.25f), "MainCamera");
        game.camstart = camera.AddComponent<CameraFollow>();
        With<MoveLight>("Directional Light");
        // Centred 0.5 below GROUND with height 1, so its top is GROUND. It spans x -4 to 4 and z
        // -50 to 1950 (950 ± 1000).
        Box("Ground", null, new Vector3(0, GROUND - 0.5f, 950), new Vector3(8, 1, 2000));

        // The runner's feet are at GROUND. The controller's centre is 1 above them, with radius
        // 0.4.
        GameObject player = Obj("Player", null, new Vector3(0, GROUND, 0), "Player");
        var controller = player.AddComponent<CharacterController>();
        controller.center = new Vector3(0, 1, 0);
        controller.radius = 0.4f;
        player.AddComponent<Animator>().idleBehaviours.Add(new IdlesBehaviour());
        // The chaser starts on the ground 4 units behind the runner.
        player.AddComponent<PlayerMotor>().currentZekino = Chaser("Zekino", new Vector3(0, GROUND, -4));
        var persos = player.AddComponent<PersoManager>();
        persos.listPerso = Persos();
        persos.currentPerso = new Perso();
        persos.currentAvatar = With<Image>("Avatar", canvas);

        Track();
        if (withMenu)
            Menu(canvas, camera.GetComponent<CameraFollow>());
    }

    private static GameObject Chaser(string name, Vector3 position)
    {
        GameObject chaser = Obj(name, null, position);
        chaser.AddComponent<Animator>();
        return chaser;
    }

    /// <summary>
    /// The piece is named from its type, e.g. "jumpPiece". Each obstacle is a solid box tagged
    /// "Obstacle" under an "Obstacles" child. The piece is then handed to Engine.Asset, and
    /// LevelManager.GetPiece clones it from the type's list.
    /// </summary>
    private static Blocks Piece(PieceType type, params (Vector3 position, Vector3 size)[] obstacles)
    {
        GameObject piece = Obj(type + "Piece");
        var blocks = piece.AddComponent<Blocks>();
        blocks.type = type;
        GameObject group = Obj("Obstacles", piece);
        foreach (var (position, size) in obstacles)
            Box("Obstacle", group, position, size, "Obstacle");
        Engine.Asset(piece);
        return blocks;
    }

    /// <summary>
    /// LevelManager.Start calls Spawn on every spawner. The spawner's position is the only place
    /// data it carries, at ground height and the given z.
    /// </summary>
    private static void Spawner(PieceType type, float z)
    {
        var spawner = With<BlockSpawner>("Spawner " + type);
        spawner.type = type;
        spawner.transform.localPosition = new Vector3(0, GROUND, z);
    }

    /// <summary>
    /// A 0.6 cube trigger whose centre is 0.5 above the ground, in the lane at x.
    /// </summary>
    private static T Pick<T>(string name, float x, float z, string tag = "Untagged") where T : Component, new() =>
        Box(name, null, new Vector3(x, GROUND + 0.5f, z), new Vector3(0.6f, 0.6f, 0.6f), tag, true).AddComponent<T>();

    /// <summary>Lanes are at x -2, 0 and 2; the runner starts at z 0 and runs 8 units a second.</summary>
    private static void Track()
    {
        var level = With<LevelManager>("LevelManager");
        // across is 6 wide, covering all three lanes (x -3 to 3), and 0.5 deep. lane is one lane's
        // block: 1.6 wide, 2 tall, 2 deep.
        Vector3 across = new Vector3(6, 0, 0.5f), lane = new Vector3(1.6f, 2, 2);
        // Height 0.6 centred at 0.3 spans 0 to 0.6 above the piece's origin: a low bar across
        // every lane.
        level.jumps.Add(Piece(PieceType.jump, (new Vector3(0, 0.3f, 0), across + new Vector3(0, 0.6f, 0))));
        // Height 1.3 centred at 1.85 spans 1.2 to 2.5, leaving a 1.2 gap under the bar across
        // every lane.
        level.slides.Add(Piece(PieceType.slide, (new Vector3(0, 1.85f, 0), across + new Vector3(0, 1.3f, 0))));
        // Only the middle lane is blocked, from z 0 to 10 of the piece.
        level.longblocks.Add(Piece(PieceType.longblock, (new Vector3(0, 1, 5), new Vector3(1.6f, 2, 10))));
        // ramp blocks only the left lane and shortblock only the right. warren leaves only the
        // right lane open and twoblock only the middle.
        level.ramps.Add(Piece(PieceType.ramp, (new Vector3(-2, 1, 0), lane)));
        level.shortblocks.Add(Piece(PieceType.shortblock, (new Vector3(2, 1, 0), lane)));
        level.warrens.Add(Piece(PieceType.warren, (new Vector3(-2, 1, 0), lane), (new Vector3(0, 1, 0), lane)));
        level.twoblocks.Add(Piece(PieceType.twoblock, (new Vector3(-2, 1, 0), lane), (new Vector3(2, 1, 0), lane)));

        // Coins at z 10 and 12 in the middle lane, then z 25 left and z 28 right. At 8 units a
        // second the first is reached after 1.25 s.
        foreach (var (x, z) in new[] { (0f, 10f), (0f, 12f), (-2f, 25f), (2f, 28f) })
            Pick<Coin>("Coin", x, z);
        Pick<AimantScript>("Aimant", 0, 20);
        // A solid box tagged "Struggle" in the right lane, from z 35 to 50.
        Box("Struggle", Obj("Parked car"), new Vector3(2, GROUND + 1, 42.5f), new Vector3(1.6f, 2, 15), "Struggle");
        Spawner(PieceType.jump, 60);
        Pick<LongJumpScript>("LongJump", 0, 75);
        Pick<MachetteScript>("Machette", 0, 90);
        Pick<PickableScript>("Alloco", 0, 96, "Alloco");
        Pick<PickableScript>("Test_MysteryBox", 0, 100);
        Spawner(PieceType.slide, 110);
        Spawner(PieceType.longblock, 125);
        // A solid box tagged "MovObstacle" in the left lane, from z 150 to 160.
        Box("Car", Obj("Traffic"), new Vector3(-2, GROUND + 1, 155), new Vector3(1.6f, 2, 10), "MovObstacle");
        // A trigger across the whole width, from z 170 to 180, carrying CameraPont.
        Box("Pont", null, new Vector3(0, GROUND + 1, 175), new Vector3(8, 2, 10), trigger: true).AddComponent<CameraPont>();
        Spawner(PieceType.ramp, 200);
        Spawner(PieceType.shortblock, 220);
        Spawner(PieceType.warren, 240);
        Spawner(PieceType.twoblock, 260);
        // A 6-high wall across all 8 units of width at z 300. Without a speed-up it is reached
        // 37.5 s after the start.
        Box("Wall", Obj("Decor"), new Vector3(0, GROUND + 3, 300), new Vector3(8, 6, 1), "DecorObstacle");
    }

    /// <summary>The main menu's panels: shop, characters, daily rewards, settings.</summary>
    private static void Menu(GameObject canvas, CameraFollow camera)
    {
        var menu = With<MainMenuUIScript>("MainMenu", canvas);
        menu.Panel_Perso = Hidden("Panel_Perso", canvas);
        menu.Panel_Shop = Hidden("Panel_Shop", canvas);
        menu.Panel_Rank = Hidden("Panel_Rank", canvas);
        menu.Panel_Settings = Hidden("Panel_Settings", canvas);
        menu.Panel_CoFacebook = Hidden("Panel_CoFacebook", canvas);
        menu.CourirDropDown = With<Dropdown>("CourirDropDown", menu.Panel_Settings);
        // Option index 0 is "Paysage" and 1 is "Portrait".
        menu.CourirDropDown.options.Add(new Dropdown.OptionData("Paysage"));
        menu.CourirDropDown.options.Add(new Dropdown.OptionData("Portrait"));
        // Any change of the dropdown calls ModeCourir and then ChangeCam, in that order, whatever
        // the new index is.
        menu.CourirDropDown.onValueChanged.AddListener(_ => { menu.ModeCourir(); camera.ChangeCam(); });

        var mix = With<MixManager>("MixManager", canvas);
        mix.SoundMixer = Mixer;
        mix.volumeSlider = With<Slider>("VolumeSlider", menu.Panel_Settings);
        // Each slider and the toggle hand their new value straight to the matching MixManager
        // method.
        mix.volumeSlider.onValueChanged.AddListener(mix.SetVolumeSound);
        mix.fxSlider = With<Slider>("FxSlider", menu.Panel_Settings);
        mix.fxSlider.onValueChanged.AddListener(mix.SetFXSound);
        mix.masterToogle = With<Toggle>("MasterToggle", menu.Panel_Settings);
        mix.masterToogle.onValueChanged.AddListener(mix.DisabeSound);

        GameObject shopPanel = menu.Panel_Shop;
        var shop = shopPanel.AddComponent<ShopManager>();
        // Each shop text is its own child of the shop panel.
        Text ShopText(string name) => With<Text>(name, shopPanel);
        shop.totalCoins = ShopText("TotalCoins");
        shop.totalAlloco = ShopText("TotalAlloco");
        shop.txtMagnet = ShopText("PriceMagnet");
        shop.txtGouassou = ShopText("PriceGouassou");
        shop.txtLongJump = ShopText("PriceLongJump");
        shop.txtTaxi = ShopText("PriceTaxi");
        shop.txtMachette = ShopText("PriceMachette");
        shop.txtDepartRapide = ShopText("PriceDepartRapide");
        shop.nbDepartText = ShopText("NbDepartRapide");
        shop.DebugMessage = Obj("ShopDebugMessage", shopPanel);
        shop.DebugText = With<Text>("ShopDebugText", shop.DebugMessage);
        shop.UnlockMachette = Obj("UnlockMachette", shopPanel);
        shop.MagnetFill = With<Image>("MagnetFill", shopPanel);
        shop.GouassouFill = With<Image>("GouassouFill", shopPanel);
        shop.LongJumpFill = With<Image>("LongJumpFill", shopPanel);
        shop.TaxiFill = With<Image>("TaxiFill", shopPanel);
        shop.MachetteFill = With<Image>("MachetteFill", shopPanel);

        GameObject persoPanel = menu.Panel_Perso;
        var persoShop = persoPanel.AddComponent<PersoShop>();
        // Leon is owned from the start. SKelly, Lya and Joselito have prices. Oroboy and Beynal
        // are Special and have no price set. Names match the Characters list.
        persoShop.listPerso = new[]
        {
            new PersoBuy { Name = "Leon", Pseudo = "Leon", hasBuyed = true },
            new PersoBuy { Name = "SKelly", Pseudo = "SKelly", Price = 2500 },
            new PersoBuy { Name = "Lya", Pseudo = "Lya", Price = 5000 },
            new PersoBuy { Name = "Joselito", Pseudo = "Joselito", Price = 10000 },
            new PersoBuy { Name = "Oroboy", Pseudo = "oroboy", Special = true },
            new PersoBuy { Name = "Beynal", Pseudo = "beynal", Special = true },
        };
        foreach (PersoBuy perso in persoShop.listPerso)
            perso.PersoImg = perso.icon = new Sprite { name = perso.Name };
        // Leon, the owned character, starts selected.
        persoShop.selectedPerso = persoShop.listPerso[0];
        persoShop.selectedImg = With<Image>("SelectedPerso", persoPanel).gameObject;
        persoShop.btnBuyOrSelect = With<Image>("BtnBuyOrSelect", persoPanel).gameObject;
        persoShop.buyOrSelect = With<Text>("BuyOrSelect", persoShop.btnBuyOrSelect);
        persoShop.IconBuyOrSelect = With<Image>("IconBuyOrSelect", persoShop.btnBuyOrSelect);
        persoShop.BuyIcon = new Sprite { name = "Buy" };
        persoShop.SelectIcon = new Sprite { name = "Select" };
        persoShop.totalCoins = With<Text>("PersoTotalCoins", persoPanel);
        persoShop.totalAlloco = With<Text>("PersoTotalAlloco", persoPanel);
        persoShop.DebugMessage = Hidden("PersoDebugMessage", persoPanel);
        // The text is a child of the hidden debug message and is kept in no field.
        With<Text>("PersoDebugText", persoShop.DebugMessage);

        var daily = With<DailyQuest>("DailyQuest", canvas);
        daily.PanelDailyReward = Hidden("PanelDailyReward", canvas);
        GameObject Day(int n) => With<DOTweenAnimation>("Day" + n, daily.PanelDailyReward).gameObject;
        // Each day field is set inside the array, then given a Button on the same object as its
        // DOTweenAnimation.
        foreach (GameObject day in new[] { daily.Day1 = Day(1), daily.Day2 = Day(2), daily.Day3 = Day(3), daily.Day4 = Day(4), daily.Day5 = Day(5) })
            day.AddComponent<Button>();
        GameObject Lum(int n) => Hidden("Lum" + n, daily.PanelDailyReward);
        (daily.Lum1, daily.Lum2, daily.Lum3, daily.Lum4, daily.Lum5) = (Lum(1), Lum(2), Lum(3), Lum(4), Lum(5));
        // Gives buttons named "Collecter01" to "Collecter05".
        Button Collect(int n) => With<Button>("Collecter0" + n, daily.PanelDailyReward);
        (daily.collecter01, daily.collecter02, daily.collecter03, daily.collecter04, daily.collecter05) = (Collect(1), Collect(2), Collect(3), Collect(4), Collect(5));
        daily.DotweenDebug = With<DOTweenAnimation>("DailyDebug", daily.PanelDailyReward);
        // DOTweenAnimation.DORestartById restarts this tween only when it is given exactly
        // "MoveDebug".
        daily.DotweenDebug.id = "MoveDebug";
        daily.DotweenDebug.endValue = new Vector3(0, 200, 0);
        daily.DebugReward = With<Text>("DebugReward", daily.DotweenDebug.gameObject);

        With<DanseManager>("DanseManager", canvas);
        var sky = With<SkyboxManager>("SkyboxManager");
        (sky.sky01, sky.sky02) = (new Material { name = "Sky01" }, new Material { name = "Sky02" });
        (sky.refProb01, sky.refProb02) = (Obj("ReflectionProbe01"), Obj("ReflectionProbe02"));
        With<ParticleManager>("ParticleManager").Particles = new[] { Obj("FloorParticle"), Obj("RunParticle") };
        With<ApplicationSet>("ApplicationSet");

        var version = With<CheckGameVersion>("CheckGameVersion", canvas);
        // The version this build reports, and the one Program's update-server mode is given a
        // VERSION to set against.
        version.versionGame = 1.0f;
        version.panelUpdateGame = Hidden("PanelUpdateGame", canvas);
        version.versionGameText = With<Text>("VersionText", canvas);
        Ads(canvas);
    }

    private static void DeathMenu()
    {
        Audio();
        GameObject canvas = Obj("Canvas");
        GameObject manager = Obj("GameManager");
        // The death menu has its own GameManager, so GameManager.Instance is not left pointing at
        // the run's. isGameStarted stays false here, so Program prints no runner lines in this
        // scene.
        manager.AddComponent<GameManager>();
        manager.AddComponent<DeathMenuManager>().mysteryText = With<Text>("MysteryText", canvas);
        var boxes = With<MysteryBoxManager>("MysteryBoxManager", canvas);
        boxes.Btn_Mystery = With<Button>("Btn_Mystery", canvas).gameObject;
        boxes.Btn_Mystery2 = With<Button>("Btn_Mystery2", canvas).gameObject;
        boxes.MysteryBoxMenu = Obj("MysteryBoxMenu", canvas);
        boxes.slotObject = Obj("Slot", boxes.MysteryBoxMenu);
        boxes.DebugMysteryText = With<Text>("DebugMysteryText", boxes.MysteryBoxMenu);
        (boxes.Money, boxes.DepartRapide, boxes.Elephrancs) = (Prefab("Money"), Prefab("DepartRapide"), Prefab("Elephrancs"));
        With<CheckLevelDeath>("CheckLevelDeath");
        var death = With<PersoDeathManager>("PersoDeath");
        // The dying character stands at ground level at the origin.
        death.transform.localPosition = new Vector3(0, GROUND, 0);
        death.deathPerso = Persos();
        death.currentPerso = new Perso();
        Ads(canvas);
    }
}
