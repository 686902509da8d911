/*
 * Builds the game's two scenes in code and registers their builders with Host under indices 0 and
 * 1. Both builders first clear the map of shared managers and drop destroyed objects from Made.
 * They then create objects through Obj, which records each one in Made, and add most components
 * through Add, which first adds the sibling components listed in requires. Fill then uses
 * reflection to set a component's empty serialized fields: a new child object, the scene's
 * registered manager, or a freshly made component. Managers have to be put into shared before
 * other components are filled, or each field would get its own copy. The buildingPrefab flag stops
 * prefab scripts from being wired to scene objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The two scenes, built in code as Unity would load them. Objects are named after the field that
/// holds them; fields a scene leaves empty are filled from their names and types (Fill).
/// </summary>
public static class Scenes
{
    /// <summary>NGUI's root turns pixels into world units: 1280 pixels are 2 units high.</summary>
    public const float PixelToWorld = 2f / 1280f;

    /// <summary>The scene's managers, one each, that every field of their type points at.</summary>
    static Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
    /// <summary>
    /// Fill compares against this assembly in two places: to stop walking base types at the first
    /// one outside the game's code, and to tell the game's script types from Unity or library ones.
    /// </summary>
    static readonly Assembly game = typeof(GameManager).Assembly;
    /// <summary>
    /// Transform of the inactive "Prefabs" object. Prefab parents its objects here, so they are
    /// inactive in hierarchy and never match the activeInHierarchy searches over Made.
    /// </summary>
    static Transform prefabs;
    /// <summary>
    /// True only while BuildPrefabs runs. During that time Fill leaves a field of a game script
    /// type empty instead of pointing it at a scene manager or making a new one, unless the
    /// prefab's own object carries that script.
    /// </summary>
    static bool buildingPrefab;

    /// <summary>Components a script reads from its own object (GetComponent in its code).</summary>
    static readonly Dictionary<Type, Type[]> requires = new Dictionary<Type, Type[]>
    {
        { typeof(Skill), new[] { typeof(CircleCollider2D), typeof(AudioSource) } },
        { typeof(Boss_Ice), new[] { typeof(BoxCollider2D), typeof(UI2DSprite), typeof(UI2DSpriteAnimation) } },
        { typeof(ChoiseColor), new[] { typeof(UISprite), typeof(BoxCollider), typeof(TweenScale) } },
        { typeof(CoinCreate), new[] { typeof(AudioSource) } },
        { typeof(ColorBoxActive), new[] { typeof(TweenPosition), typeof(UIPanel) } },
        { typeof(ColorGrid), new[] { typeof(AudioSource) } },
        { typeof(ColorUpgrade_Button), new[] { typeof(ShakeEvent) } },
        { typeof(Color_LineCreate), new[] { typeof(AudioSource), typeof(BoxCollider2D) } },
        { typeof(Damage_View), new[] { typeof(UILabel), typeof(TweenScale), typeof(TweenPosition), typeof(TweenAlpha) } },
        { typeof(DrawLineRenderer), new[] { typeof(LineRenderer) } },
        { typeof(EffectSpriteAnim), new[] { typeof(UI2DSprite), typeof(UI2DSpriteAnimation) } },
        { typeof(EnemyColor), new[] { typeof(CircleCollider2D), typeof(Rigidbody2D) } },
        { typeof(Explosion), new[] { typeof(UISprite), typeof(CircleCollider2D), typeof(TweenScale) } },
        { typeof(GameObject_Alpha), new[] { typeof(UIPanel) } },
        { typeof(GetSorKetMove), new[] { typeof(TweenScale), typeof(TweenPosition) } },
        { typeof(HealingEffect), new[] { typeof(AudioSource) } },
        { typeof(IapManager), new[] { typeof(Percent.Event.PercentTracker) } },
        { typeof(LineRendererDottedLIne), new[] { typeof(LineRenderer) } },
        { typeof(NormalCircle), new[] { typeof(UISprite), typeof(CircleCollider2D) } },
        { typeof(OrangeExplosion), new[] { typeof(UISprite), typeof(CircleCollider2D), typeof(TweenAlpha) } },
        { typeof(PlayerSlot), new[] { typeof(BoxCollider2D), typeof(UIPanel) } },
        { typeof(PreciseLocaleText), new[] { typeof(UnityEngine.UI.Text) } },
        { typeof(SearChingBox), new[] { typeof(BoxCollider2D) } },
        { typeof(SoldierColor), new[] { typeof(UISprite), typeof(Rigidbody2D), typeof(CircleCollider2D) } },
        { typeof(StraightAttack), new[] { typeof(UISprite), typeof(CircleCollider2D), typeof(TweenAlpha) } },
        { typeof(GreenZone), new[] { typeof(CircleCollider2D) } },
        { typeof(Player), new[] { typeof(UISprite), typeof(ShakeEvent), typeof(CircleCollider2D) } },
    };

    /// <summary>GameObject fields that are windows or dialogs: each carries a UIPanel, as in an NGUI scene.</summary>
    static readonly HashSet<string> panels = new HashSet<string>
    {
        "LoadingObj", "RecommendObj", "QuitObj", "windowsObj", "GamePauseObj", "GamePlayPaues",
        "GameUnPlayPaues", "howtoPlayObj", "ColorExplainObj", "ShopObj", "devInfo",
        "HealingObj", "RandomBoxObj", "OneMoreChance", "bossEffect", "nerfObj", "SorketGridObj", "banner",
        "main_stage1", "main_stage2", "main_stage3",
    };

    /// <summary>Components the scripts read from the object a field names (field.GetComponent in their code).</summary>
    static readonly Dictionary<string, Type[]> fieldNeeds = new Dictionary<string, Type[]>
    {
        { "CloseBox", new[] { typeof(ShakeEvent) } },
        { "CreateObj", new[] { typeof(ShakeEvent), typeof(BoxCollider) } },
        { "CureObj", new[] { typeof(ShakeEvent), typeof(BoxCollider) } },
        { "ColorExplainObj", new[] { typeof(TweenScale) } },
        { "SpeedUp_sprite", new[] { typeof(TweenAlpha) } },
        { "_childSprite", new[] { typeof(TweenColor) } },
        { "bossEffect", new[] { typeof(TweenAlpha), typeof(TweenPosition) } },
        { "bossProgressBar", new[] { typeof(TweenAlpha) } },
        { "devInfo", new[] { typeof(TweenAlpha) } },
        { "explain", new[] { typeof(TweenScale) } },
        { "get_sorket", new[] { typeof(TweenScale), typeof(TweenPosition), typeof(GetSorKetMove) } },
        { "WarningObj", new[] { typeof(GameObject_Alpha) } },
    };

    /// <summary>
    /// This only registers the builders. Each builder runs later, when Host loads that scene index.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(0, BuildServices);
        Host.RegisterScene(1, BuildGame);
    }

    /// <summary>Scene 0: the services that outlive scenes, and the title's start button.</summary>
    static void BuildServices()
    {
        // Without the clear, Fill would point the new scene's fields at the previous scene's
        // managers. Unity's overloaded null check treats destroyed objects as null, so RemoveAll
        // drops them from Made and keeps the objects still alive.
        shared.Clear();
        Made.RemoveAll(o => o == null);
        // ADManager is filled before GoogleAnalyticsV3 is added, so Fill only sees the components
        // already on the object.
        GameObject ads = Obj("ADManager", null);
        Fill(Add<ADManager>(ads));
        Add<GoogleAnalyticsV3>(ads);
        // Through requires, Add puts a PercentTracker on the object before the IapManager. The
        // product id fields are plain strings that Fill never sets, so they are assigned here.
        IapManager iap = Add<IapManager>(Obj("IapManager", null));
        iap.inapp_no_ads = "no_ads";
        iap.inapp_coin_booster = "coin_booster";
        iap.inapp_upgradepack = "upgrade_pack";
        iap.inapp_redStone = "red_stone";
        iap.inapp_yellowStone = "yellow_stone";
        iap.inapp_greenStone = "green_stone";
        iap.inapp_blueStone = "blue_stone";
        // These three services are added but not filled, so their reference fields keep whatever
        // their scripts start with.
        Add<SocialPlatformManager>(Obj("SocialPlatformManager", null));
        Add<FaceBook>(Obj("FaceBook", null));
        Add<MainGame>(Obj("MainGame", null));
    }

    /// <summary>Scene 1: the game under NGUI's root, with its title, play screen, board, spawners and prefabs.</summary>
    static void BuildGame()
    {
        // Same reset as scene 0. The managers in shared belong to one scene only.
        shared.Clear();
        Made.RemoveAll(o => o == null);
        GameObject prefabRoot = Obj("Prefabs", null);
        // The root is deactivated before any prefab is built under it, so no prefab is ever active
        // in hierarchy.
        prefabRoot.SetActive(false);
        prefabs = prefabRoot.transform;

        Transform root = Obj("UI Root", null).transform;
        // With this scale, child positions are in pixels. For example, the board's -250 px local
        // height lands at -250 × 2/1280 = -0.390625 world units.
        root.localScale = Vector3.one * PixelToWorld;
        Camera uiCamera = Add<Camera>(Obj("UICamera", root));
        Camera gameCamera = Add<Camera>(Obj("GameCamera", root));
        // An orthographic size of 1 shows 2 world units of height, which is exactly 1280 pixels
        // under the root's scale.
        uiCamera.orthographicSize = gameCamera.orthographicSize = 1f;
        gameCamera.transform.position = new Vector3(0f, 0f, -10f); // in front of the board, as its rays start there

        // DefalutMoney is the starting money. Both cameras are set here, so Fill does not make new
        // ones for GameManager.
        GameManager gm = Add<GameManager>(Obj("GameManager", root));
        gm.UICamera = uiCamera;
        gm.GameCamera = gameCamera;
        gm.DefalutMoney = 5000;
        // Each pool entry only names its source. The last name comes from Shared and is used as
        // returned.
        T_GameManager pools = Add<T_GameManager>(Obj("pool_bundle", root));
        foreach (string src in new[] { "Line", "soldier", "Straight", Shared.DeadAnim() })
            pools.PoolList.Add(new T_ReadyPoolInfo { srcName = src });
        // The same transform is later handed to BattleAction, so both scripts draw into one layer.
        gm._TopLayer = Obj("_TopLayer", root).transform;
        ExpandCameraScript expand = Add<ExpandCameraScript>(Obj("_expandCamera", root));
        expand.expandCamera = gameCamera;

        // Managers first, so every field of their types points at these.
        PlayerManager pm = Add<PlayerManager>(Obj("PM", root));
        // Each manager sits on its own object named after its type, directly under the root.
        EnemyManager em = Add<EnemyManager>(Obj("EM", root));
        foreach (Type t in new[] { typeof(ButtonAction), typeof(BattleAction), typeof(Save_Load), typeof(SoundManager), typeof(TouchEvent), typeof(RandomBox) })
            Add(Obj(t.Name, root), t);
        UI_root ui = Add<UI_root>(Obj("_uiRoot", root));
        MainWindows windows = Add<MainWindows>(Obj("mainWindows", root));
        // Registers every script built so far under the root by its exact runtime type. Fill looks
        // fields up by exact field type, so a field declared as a base class gets no match here. A
        // type that appears twice keeps the last one found. Scripts added after this loop are not
        // shared.
        foreach (Component manager in root.GetComponentsInChildren<MonoBehaviour>())
            shared[manager.GetType()] = manager;

        // ColorBoxActive brings a TweenPosition and a UIPanel through requires. The board's slots,
        // lines and colour picker are built under this object.
        gm._playerTrans = Add<ColorBoxActive>(Obj("_playerTrans", root));
        BuildBoard(pm, gm._playerTrans);
        (shared[typeof(TouchEvent)] as TouchEvent).colorGrid = BuildColorGrid(gm._playerTrans.transform);
        // The spawners sit under the EnemyManager's object, 600 px above the root's centre.
        BuildSpawners(em.transform);
        BuildUpgradeButtons(ui);
        // BuildPrefabs must run before the next line, which reads gm.EnemyColor, a field that only
        // BuildPrefabs sets.
        BuildPrefabs(gm);
        em._Ec = gm.EnemyColor.GetComponent<EnemyColor>(); // an unused prefab reference, not a live enemy in the scene
        // The main window and the play screen each get their own set of four views, under separate
        // "SorketViews" objects.
        windows.SorketViewList = SorketViews(Obj("SorketViews", windows.transform).transform);
        ui.SorketViewList = SorketViews(Obj("SorketViews", ui.transform).transform);
        // Passing a single colour builds only that view. It goes under the same parent as the
        // other four and becomes index 0, which shifts red to blue to indices 1 to 4.
        ui.SorketViewList.Insert(0, SorketViews(ui.SorketViewList[0].transform.parent, GameManager.BulletColor.none)[0]);

        // The same object stands behind the fields that name it twice.
        gm.SL = gm.save_Load = shared[typeof(Save_Load)] as Save_Load;
        // Dialog adds the UIPanel first and fills each script. The Fill of GameOver creates
        // devInfo, which gets a UIPanel from panels and a TweenAlpha from fieldNeeds.
        ui.GameOverObj = Dialog("GameOverObj", ui.transform, typeof(GameOver));
        ui.GameClearObj = Dialog("GameClearObj", ui.transform, typeof(GameClear), typeof(TweenAlpha));
        ui.gameClear_sc = ui.GameClearObj.GetComponent<GameClear>();
        // FPSDisplay and PreciseLocaleText go under devInfo, so hiding devInfo at the end hides
        // them too.
        Transform devInfo = ui.GameOverObj.GetComponent<GameOver>().devInfo.transform;
        Add<FPSDisplay>(Obj("FPSDisplay", devInfo));
        Add<PreciseLocaleText>(Obj("PreciseLocaleText", devInfo));
        // The explainer is set before Fill(ui) runs. Fill skips fields that are already set, so
        // its GameObject field points at this same object rather than a new child.
        ui.color_Explain = Add<ColorExplain>(Obj("color_Explain", ui.transform));
        ui.ColorExplain = ui.color_Explain.gameObject;
        // The tween field and the label field share one object.
        windows._BestScore = Add<TweenAlpha>(Obj("bestScore", windows.transform));
        windows.bestScore = Add<UILabel>(windows._BestScore.gameObject);
        // Fill(ui) creates the rest of UI_root's fields. It has to run before the copies below,
        // because GamePauseObj, HealingObj and wave_label are still null until then.
        Fill(ui);
        gm._GameOverObj = ui.GameOverObj;
        gm.GameClrearObj = ui.GameClearObj;
        gm._PauseObj = ui.GamePauseObj;
        gm.cureObj = ui.HealingObj;
        gm.label_Score = ui.wave_label;
        (shared[typeof(BattleAction)] as BattleAction)._TopLayer = gm._TopLayer;
        // GameManager and the other registered managers are filled here. Fields assigned above are
        // already set and stay as they are.
        foreach (Component c in shared.Values.ToList())
            Fill(c);
        // Order matters here: GamePlayPaues and GameUnPlayPaues are moved under the pause object
        // before their own toggles are moved under them. Hiding the pause object then hides the
        // whole tree.
        Under(ui, "GamePauseObj", "GamePlayPaues", "GameUnPlayPaues");
        Under(ui, "GamePlayPaues", "bgmToggleOn", "bgmToggleOff", "effectSoundToggleOn", "effectSoundToggleOff");
        Under(ui, "GameUnPlayPaues", "bgmUnToggleOn", "bgmUnToggleOff", "effectSoundUnToggleOn", "effectSoundUnToggleOff");
        Under(ui, "howtoPlayObj", "hotTp", "howtoCancle");
        Under(ui, "fingerObj", "fingerSprite", "finger_1", "finger_2");
        // _shopTp goes under ShopObj first, so the shop's buttons below end up two levels down and
        // hide with ShopObj.
        Under(windows, "ShopObj", "_shopTp", "_StoreCanclePos");
        Under(windows, "_shopTp", "isnoads", "coinbooster", "hitobj", "upgradepack", "_adsCol", "_coinboosterCol", "_upgradePackadsCol");
        ColorExplain explain = ui.color_Explain;
        // Each array has four labels in fourColors order, named from the enum, such as "red_Lv",
        // "red_power" and "red_time".
        explain.Lv_labels = fourColors.Select(c => Add<UILabel>(Obj(c + "_Lv", explain.transform))).ToArray();
        explain.power_labels = fourColors.Select(c => Add<UILabel>(Obj(c + "_power", explain.transform))).ToArray();
        explain.time_labels = fourColors.Select(c => Add<UILabel>(Obj(c + "_time", explain.transform))).ToArray();
        // These tweens exist only after Fill(windows) in the loop above, so the durations can only
        // be set after it.
        foreach (TweenPosition tp in new[] { windows._logoTp, windows._StartGridTP, windows._BottomGridTP })
            tp.duration = 0.5f;
        windows._backALpha.duration = windows._BestScore.duration = 0.5f;
        // _randombox is a RandomBox field, so Fill pointed it at the shared RandomBox object made
        // with the managers. That object gets its panel directly, bypassing Add, and is then
        // hidden.
        RandomBox box = gm._randombox;
        box.gameObject.AddComponent<UIPanel>();
        box.gameObject.SetActive(false);

        // Both screens are built active so their fields can be filled, and then hidden as a whole.
        ui.gameObject.SetActive(false);
        windows.gameObject.SetActive(false);
        // GetField without binding flags only finds public fields, so each name listed must be a
        // public GameObject field of MainWindows.
        foreach (string page in new[] { "main_stage2", "main_stage3", "main_arrow_left", "ShopObj", "isnoads", "coinbooster", "upgradepack" })
            (typeof(MainWindows).GetField(page).GetValue(windows) as GameObject).SetActive(false);
        // Every object in this list exists by now, set either above or by Fill, and each one is
        // hidden so the scene starts on the title.
        foreach (GameObject hidden in new[] { gm.LoadingObj, gm.RecommendObj, gm.QuitObj, gm.windowsObj, ui.GamePauseObj,
            ui.GameOverObj, ui.GameClearObj, ui.howtoPlayObj, ui.ColorExplainObj, ui.RandomBoxObj, ui.OneMoreChance,
            ui.bossEffect, ui.nerfObj, ui.bossProgressBar.gameObject, ui.fingerObj, ui.finger_1.gameObject,
            ui.finger_2.gameObject, ui.GameSpeedUp, ui.btn_Pause.gameObject, ui.enemyCount_label.gameObject,
            ui.GameOverObj.GetComponent<GameOver>().devInfo })
            hidden.SetActive(false);
    }

    /// <summary>
    /// Distance in pixels between the centres of neighbouring slots.
    /// </summary>
    const float step = 110f;

    /// <summary>
    /// Sixteen slots in a 4 x 4 grid, 110 pixels apart, below the height where enemies turn to their
    /// target, each with its unit and the unit's search box, and a line between each two neighbours
    /// whose collider touches those two slots alone.
    /// </summary>
    static void BuildBoard(PlayerManager pm, ColorBoxActive board)
    {
        PlayerSlot[] slots = new PlayerSlot[16];
        pm.PlayerParent = board.transform;
        // Color_Grid sits on the board object itself, and its Slots array holds only itself.
        Color_Grid grid = Add<Color_Grid>(board.gameObject);
        pm.color_Grid = grid;
        grid.Slots = new[] { grid };
        // Position, UpVec and DownVec are all the same, so the board's tween has nowhere to move
        // between them.
        board.transform.localPosition = board.UpVec = board.DownVec = new Vector3(0f, -250f, 0f);
        for (int row = 0; row < 4; row++)
        {
            for (int col = 0; col < 4; col++)
            {
                // The slot index is row × 4 + col. For example, row 2, col 1 is slot9 at ((1 −
                // 1.5) × 110, (1.5 − 2) × 110) = (-55, -55).
                PlayerSlot slot = slots[row * 4 + col] = Add<PlayerSlot>(Obj("slot" + (row * 4 + col), board.transform));
                slot.transform.localPosition = new Vector3((col - 1.5f) * step, (1.5f - row) * step, 0f);
                // A 100 px box on a 110 px step leaves a 10 px gap between the boxes of
                // neighbouring slots.
                slot.GetComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
                slot._panel = slot.GetComponent<UIPanel>();
                // Each unit is a child of its slot. The cross links between slot and unit are set
                // before Fill, so Fill keeps them and only creates the remaining fields.
                GameObject unit = Obj("player", slot.transform);
                unit.tag = Shared.Player();
                Player player = Add<Player>(unit);
                unit.GetComponent<CircleCollider2D>().isTrigger = true;
                unit.GetComponent<CircleCollider2D>().radius = 40f;
                player._ps = slot;
                slot.myPlayerObj = unit;
                slot._player = player;
                Fill(slot);
                Fill(player);
                // The search box is a 150 px trigger centred on the unit, larger than the unit's
                // 80 px-wide circle.
                SearChingBox search = Add<SearChingBox>(Obj("searchBox", unit.transform));
                search.GetComponent<BoxCollider2D>().isTrigger = true;
                search.GetComponent<BoxCollider2D>().size = new Vector2(150f, 150f);
            }
        }
        // There are 4 × 3 horizontal and 3 × 4 vertical lines, 24 in all.
        List<GameObject> lines = new List<GameObject>();
        for (int row = 0; row < 4; row++)
        {
            for (int col = 0; col < 4; col++)
            {
                Vector3 at = new Vector3((col - 1.5f) * step, (1.5f - row) * step, 0f);
                PlayerSlot slot = slots[row * 4 + col];
                // A horizontal line sits at the midpoint, 55 px to the right, and lists the right
                // slot first. Its 100 px width reaches 45 px into each neighbour's box, and its
                // ±10 px height stays clear of the rows 110 px away.
                if (col < 3)
                    lines.Add(Line(board.transform, at + new Vector3(step / 2f, 0f, 0f), 1, new Vector2(100f, 20f), slots[row * 4 + col + 1], slot));
                // A vertical line sits 55 px below, with direction 0 and a 20 × 100 collider, and
                // lists the upper slot first, then the slot one row down (index + 4).
                if (row < 3)
                    lines.Add(Line(board.transform, at + new Vector3(0f, -step / 2f, 0f), 0, new Vector2(20f, 100f), slot, slots[row * 4 + col + 4]));
            }
        }
        grid.LineCreates = lines.ToArray();
    }

    /// <summary>A line between two slots, the upper or right one first, as the line sorts them.</summary>
    static GameObject Line(Transform board, Vector3 at, int direction, Vector2 size, params PlayerSlot[] ends)
    {
        // Through requires, Color_LineCreate brings its AudioSource and BoxCollider2D. The ends
        // are set before Fill so Fill keeps them.
        Color_LineCreate line = Add<Color_LineCreate>(Obj("line", board));
        line._ps = ends;
        line.transform.localPosition = at;
        line.direction = direction;
        BoxCollider2D box = line.GetComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = size;
        Fill(line);
        return line.gameObject;
    }

    /// <summary>Seven spawners along the top, above the board.</summary>
    static void BuildSpawners(Transform enemyManager)
    {
        // With x = (i − 3) × 100 px, the seven spawners run from -300 to 300 px at a local height
        // of 600 px.
        for (int i = 0; i < 7; i++)
        {
            CreateEnemy_Way way = Add<CreateEnemy_Way>(Obj("way" + i, enemyManager));
            way.transform.localPosition = new Vector3((i - 3) * 100f, 600f, 0f);
            Fill(way);
            // WarningObj is created by Fill, which also gives it GameObject_Alpha and, through
            // requires, a UIPanel. It is hidden until a warning shows.
            way.WarningObj.SetActive(false);
        }
    }

    /// <summary>The four upgrade buttons, named after their colour, on the upgrade panel.</summary>
    static void BuildUpgradeButtons(UI_root ui)
    {
        // The buttons are children of the upgrade tween, so they move with it.
        ui._UpgradeTween = Add<TweenPosition>(Obj("_UpgradeTween", ui.transform));
        ColorUpgrade_Button[] buttons = new ColorUpgrade_Button[fourColors.Length];
        for (int i = 0; i < fourColors.Length; i++)
        {
            // Each button is named after its colour, for example "red". It gets a ShakeEvent
            // through requires, and a flat price of 100.
            buttons[i] = Add<ColorUpgrade_Button>(Obj(fourColors[i].ToString(), ui._UpgradeTween.transform));
            buttons[i].myColor = fourColors[i];
            buttons[i]._buyPrice = 100;
            Fill(buttons[i]);
            buttons[i].EffetObj.SetActive(false);
        }
        // The UI and ButtonAction hold the same array of the same button objects.
        ui.upgrateBtn = buttons;
        (shared[typeof(ButtonAction)] as ButtonAction).UP_Colors = buttons;
    }

    /// <summary>The colour picker on the board: one ChoiseColor a colour, Create and Cure, each with a box to touch.</summary>
    static ColorGrid BuildColorGrid(Transform board)
    {
        // Each ChoiseColor brings a UISprite, BoxCollider and TweenScale through requires. Its
        // blind is created by Fill and hidden at once.
        ColorGrid grid = Add<ColorGrid>(Obj("ColorGrid", board));
        foreach (GameManager.BulletColor color in fourColors)
        {
            ChoiseColor choise = Add<ChoiseColor>(Obj(color.ToString(), grid.transform));
            choise.myColor = color;
            Fill(choise);
            choise.blind.gameObject.SetActive(false);
            grid.Colors.Add(choise);
        }
        // The grid is filled after the colours are added. CreateObj and CureObj get a ShakeEvent
        // and a BoxCollider through fieldNeeds.
        Fill(grid);
        Add<CreateBox>(grid.CreateObj).BackGround = grid._background;
        // This sizes every 3D box under the picker to 70 × 70 × 1: the four colours, CreateObj and
        // CureObj.
        foreach (BoxCollider box in grid.GetComponentsInChildren<BoxCollider>())
            box.size = new Vector3(70f, 70f, 1f);
        grid.gameObject.SetActive(false);
        return grid;
    }

    /// <summary>
    /// This order (red, yellow, green, blue) sets the names and indices of the buttons, picker
    /// entries, socket views and explainer labels.
    /// </summary>
    static readonly GameManager.BulletColor[] fourColors = { GameManager.BulletColor.red, GameManager.BulletColor.yellow, GameManager.BulletColor.green, GameManager.BulletColor.blue };

    /// <summary>One socket stone view a colour; the play screen's list also has one at index 0, as RandomBox reads it by 1..4.</summary>
    static List<SorketView> SorketViews(Transform parent, params GameManager.BulletColor[] colors)
    {
        // With no colours given, one view is built for each of the four. Fill runs only after
        // SorketColor and TweenScale are on the object, so the view's fields can find them.
        List<SorketView> views = new List<SorketView>();
        foreach (GameManager.BulletColor color in colors.Length > 0 ? colors : fourColors)
        {
            GameObject obj = Obj(color.ToString(), parent);
            Add<SorketColor>(obj).myColor = color;
            Add<TweenScale>(obj);
            views.Add(Add<SorketView>(obj));
            Fill(views[views.Count - 1]);
        }
        return views;
    }

    /// <summary>The prefabs that the pools and the scripts copy, kept inactive as assets.</summary>
    static void BuildPrefabs(GameManager gm)
    {
        // Everything built until the flag is reset keeps its game script fields empty, unless the
        // prefab's own object carries the script.
        buildingPrefab = true;
        GameObject soldier = Prefab("soldierColor", typeof(SoldierColor));
        soldier.tag = Shared.SoldierColor();
        soldier.GetComponent<CircleCollider2D>().isTrigger = false; // solid: Enemy_col's range finds it, it hits by nearness (E_Move)
        soldier.GetComponent<CircleCollider2D>().radius = 10f;
        // Child sets every 2D collider on the range object to a trigger, while the soldier's own
        // collider stays solid.
        Child(soldier, "range", typeof(SoldierColor_Col), typeof(CircleCollider2D)).GetComponent<CircleCollider2D>().radius = 60f;
        gm.soldierColor = soldier;

        GameObject enemy = Prefab("EnemyColor", typeof(EnemyColor));
        enemy.tag = Shared.Enemy();
        Child(enemy, "col", typeof(Enemy_col), typeof(CircleCollider2D)).GetComponent<CircleCollider2D>().radius = 80f;
        EnemyColor ec = enemy.GetComponent<EnemyColor>();
        // The reparenting puts the pieces Fill made under Normal or Boss, so hiding Boss also
        // hides its outline, centre colour and progress bar. _childSprite got a TweenColor through
        // fieldNeeds.
        ec._childSprite.transform.parent = ec.Normal.transform;
        ec.bossmidColor.transform.parent = ec.bossOutLineColor.transform.parent = ec.Boss.transform;
        ec.progressBar.transform.parent = ec.Boss.transform;
        ec.progressBar.gameObject.SetActive(false);
        ec._Poison.gameObject.SetActive(false);
        ec._Slow.gameObject.SetActive(false);
        ec.Boss.SetActive(false);
        gm.EnemyColor = enemy;

        gm._Damage_Label = Prefab("_Damage_Label", typeof(Damage_View));
        gm._Number_Label = Prefab("_Number_Label", typeof(Damage_View));
        gm._OrangeExplosion = Prefab("_OrangeExplosion", typeof(OrangeExplosion));
        gm._Explosion = Prefab("_Explosion", typeof(Explosion));
        gm._Lightning = Prefab("_Lightning", typeof(Lightning));
        gm._LineObj = Prefab("_LineObj", typeof(UISprite));
        gm._DeadEffect = Prefab("_DeadEffect", typeof(EffectSpriteAnim));
        // The critical effect has a 0.5 s active time and a 1 s lifetime.
        gm._Critical = Prefab("_Critical", typeof(GameObect_ActiveTime), typeof(OnceDestroyEffect), typeof(UISprite));
        gm._Critical.GetComponent<GameObect_ActiveTime>().Time = 0.5f;
        gm._Critical.GetComponent<OnceDestroyEffect>().lifeTime = 1f;
        gm._RedZone = Prefab("_RedZone", typeof(EnemySoul), typeof(UISprite), typeof(CircleCollider2D));
        gm._LightningSolo = Prefab("_LightningSolo", typeof(EffectSpriteAnim), typeof(AudioSource)); // pooled, so it turns off, not Lightning's Destroy
        gm._GreenZone = Prefab("_GreenZone", typeof(GreenZone));
        // SkillPrefab reads Skill, CircleCollider2D and AudioSource back from the object, so each
        // type passed must be or derive from Skill. Through requires, Add then supplies the
        // collider and the audio source.
        gm._RedExplosionObj = SkillPrefab("_RedExplosionObj", GameManager.BulletColor.red, typeof(Skill));
        gm._YellowLightingObj = SkillPrefab("_YellowLightingObj", GameManager.BulletColor.yellow, typeof(Skill));
        gm._GreenPoisonObj = SkillPrefab("_GreenPoisonObj", GameManager.BulletColor.green, typeof(Skill));
        gm._BlueIceObj = SkillPrefab("_BlueIceObj", GameManager.BulletColor.blue, typeof(Blue_Ice));
        gm._enemySoulObj = Prefab("_enemySoulObj", typeof(EnemySoul), typeof(UISprite));
        gm._healingEffect = Prefab("_healingEffect", typeof(HealingEffect), typeof(EffectSpriteAnim));
        gm._coinObj = Prefab("_coinObj", typeof(CoinCreate), typeof(UISprite));
        gm._PlayerDeadEffect = Prefab("_PlayerDeadEffect", typeof(EffectSpriteAnim));
        gm._DoubleUnit = Prefab("_DoubleUnit", typeof(EffectSpriteAnim));
        gm.bossCreateEffect = Prefab("bossCreateEffect", typeof(EffectSpriteAnim));
        // BattleAction shares the Explosion and Lightning prefabs with GameManager instead of
        // having its own copies.
        BattleAction battle = shared[typeof(BattleAction)] as BattleAction;
        battle._Explosion = gm._Explosion;
        battle._Lightning = gm._Lightning;
        battle._Straight = Prefab("_Straight", typeof(StraightAttack));
        battle._Straight.GetComponent<StraightAttack>().lifeTime = 0.5f;

        // Parts that nothing in the files creates stand as assets, put together as their fields want.
        Color_Boss boss = Prefab("Color_Boss", typeof(Color_Boss)).GetComponent<Color_Boss>();
        // Ice_obj, Red_Obj and Yellow_obj were created as plain children by the boss prefab's
        // Fill. Only Boss_Ice is filled afterwards.
        Add(boss.Ice_obj, typeof(Boss_Ice));
        Add(boss.Red_Obj, typeof(Boss_red));
        Add(boss.Yellow_obj, typeof(Boss_Yellow));
        Fill(boss.Ice_obj.GetComponent<Boss_Ice>());
        // The circle, the centre and the soldier are built with Child, so they are not filled. The
        // ColorCenters and ColorSoldiers lists each get one entry.
        boss.BossCircle = Child(boss.gameObject, "BossCircle", typeof(Color_BossCircle)).GetComponent<Color_BossCircle>();
        for (int i = 0; i < 3; i++)
            Child(boss.BossCircle.gameObject, "circle" + i, typeof(UISprite), typeof(TweenAlpha));
        boss.ColorCenters.Add(Child(boss.gameObject, "center", typeof(Color_Center)).GetComponent<Color_Center>());
        boss.ColorSoldiers.Add(Child(boss.gameObject, "soldier", typeof(Color_Soldier)).GetComponent<Color_Soldier>());
        boss.Ice_obj.SetActive(false);
        boss.Red_Obj.SetActive(false);
        // Every soul copied from this prefab starts with the boss prefab as its target.
        gm._enemySoulObj.GetComponent<EnemySoul>().TargetTrans = boss;
        // These go straight under the prefab root through Add, not Prefab, so their fields are
        // never filled.
        EnemyShip ship = Add<EnemyShip>(Obj("EnemyShip", prefabs));
        ship.coolTime = 1f;
        ship.speed = 0.1f;
        Add<EnemyBoss>(Obj("EnemyBoss", prefabs));
        Prefab("NormalCircle", typeof(NormalCircle));
        Prefab("DrawLineRenderer", typeof(DrawLineRenderer));
        // The dotted line gets two points, 100 px apart.
        Prefab("LineRendererDottedLIne", typeof(LineRendererDottedLIne)).GetComponent<LineRendererDottedLIne>().positions = new List<Vector2> { Vector2.zero, new Vector2(100f, 0f) };
        // Sprite animations get frames, so the effects that wait for the last one end.
        foreach (UI2DSpriteAnimation anim in prefabs.GetComponentsInChildren<UI2DSpriteAnimation>(true))
            anim.frames = Enumerable.Range(1, 8).Select(i => "frame" + i).ToArray();
        // From here on, Fill wires game script fields to the scene again.
        buildingPrefab = false;
    }

    /// <summary>A window with its panel and scripts, their fields filled.</summary>
    static GameObject Dialog(string name, Transform parent, params Type[] types)
    {
        // The UIPanel is added before the window's scripts, matching the panels rule for windows.
        return Build(name, parent, new[] { typeof(UIPanel) }.Concat(types).ToArray());
    }

    /// <summary>Puts the objects that a script's fields name under the object its field `parent` names, as they sit in the scene.</summary>
    static void Under(Component c, string parent, params string[] children)
    {
        // The parent is looked up once, and each child object named by a field is then moved under
        // it.
        Transform to = Part(c, parent).transform;
        foreach (string child in children)
            Part(c, child).transform.parent = to;
    }

    static GameObject Part(Component c, string field)
    {
        // GetField with no flags only finds public fields. The value must be a GameObject or a
        // Component, and for a component its GameObject is used.
        object value = c.GetType().GetField(field).GetValue(c);
        return value as GameObject ?? (value as Component).gameObject;
    }

    static GameObject SkillPrefab(string name, GameManager.BulletColor color, Type type)
    {
        // The collider becomes a 100 px trigger. The colour is set on the prefab, so every copy of
        // it starts with that colour.
        GameObject obj = Prefab(name, type);
        Skill skill = obj.GetComponent<Skill>();
        skill.myColor = color;
        skill._audioSource = obj.GetComponent<AudioSource>();
        CircleCollider2D col = obj.GetComponent<CircleCollider2D>();
        col.isTrigger = true;
        col.radius = 100f;
        return obj;
    }

    static GameObject Prefab(string name, params Type[] types)
    {
        // Objects made here are children of the inactive prefab root.
        return Build(name, prefabs, types);
    }

    /// <summary>An object with the scripts given, their fields filled.</summary>
    static GameObject Build(string name, Transform parent, params Type[] types)
    {
        // All components are added before any is filled, so Fill's own-component check can find
        // the siblings given in the same call.
        GameObject obj = Obj(name, parent);
        foreach (Type t in types)
            Add(obj, t);
        foreach (Type t in types)
            Fill(obj.GetComponent(t));
        return obj;
    }

    static GameObject Child(GameObject parent, string name, params Type[] types)
    {
        // Child adds its components without filling them, and makes every 2D collider on the new
        // object a trigger.
        GameObject obj = Obj(name, parent.transform);
        foreach (Type t in types)
            Add(obj, t);
        foreach (Collider2D col in obj.GetComponents<Collider2D>())
            col.isTrigger = true;
        return obj;
    }

    /// <summary>Every object the scene code made, for finding a pressed button's argument by name.</summary>
    public static readonly List<GameObject> Made = new List<GameObject>();

    /// <summary>
    /// Components are added through the generic AddComponent by reflection, because the type is
    /// only known as a Type value.
    /// </summary>
    static readonly MethodInfo addComponent = typeof(GameObject).GetMethods().First(m => m.Name == "AddComponent" && m.IsGenericMethod);

    static Component AddComponent(GameObject obj, Type type)
    {
        // For example, Add(obj, typeof(Player)) ends up calling obj.AddComponent<Player>().
        return (Component)addComponent.MakeGenericMethod(type).Invoke(obj, null);
    }

    static GameObject Obj(string name, Transform parent)
    {
        // Every object goes into Made, including prefab parts, which Program's searches then skip
        // by their inactive state.
        GameObject obj = new GameObject(name);
        Made.Add(obj);
        if (parent != null)
        {
            // The local position and scale are reset so a child sits at its parent's origin. Under
            // the UI root it inherits the pixel-to-world scale.
            obj.transform.parent = parent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
        }
        return obj;
    }

    static T Add<T>(GameObject obj) where T : Component
    {
        return (T)Add(obj, typeof(T));
    }

    /// <summary>Adds a component with the ones its script reads from its own object, once each.</summary>
    static Component Add(GameObject obj, Type type)
    {
        // When the type is already present, the existing component is returned and nothing is
        // added, so calling Add twice is harmless.
        Component existing = obj.GetComponent(type);
        if (existing != null)
            return existing;
        // IsAssignableFrom lets a subclass inherit its base script's needs. If a type matches
        // several keys, it gets the needs of each one. Components already present are not added
        // again.
        foreach (KeyValuePair<Type, Type[]> req in requires)
        {
            if (req.Key.IsAssignableFrom(type))
            {
                foreach (Type t in req.Value)
                    if (obj.GetComponent(t) == null)
                        AddComponent(obj, t);
            }
        }
        return AddComponent(obj, type);
    }

    /// <summary>
    /// Fills each empty field that Unity would serialize (public or [SerializeField]) of a scene or
    /// asset reference type: a GameObject, Transform or widget becomes a child named after the field;
    /// a field of one of the game's script types points at the scene's one instance of it (made here
    /// when there is none; a prefab's stays empty, set when a copy is used); a component the object
    /// itself carries is used as it is.
    /// </summary>
    public static void Fill(Component c)
    {
        // Walks the type and each of its base types declared in the game's assembly. DeclaredOnly
        // keeps inherited private fields from being visited twice.
        for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // The field is skipped when it is neither public nor marked SerializeField, or
                // when it already holds a value. Boxed value types are never null, so numbers and
                // structs are always skipped.
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null)
                    continue;
                Type ft = f.FieldType;
                object value = null;
                if (ft == typeof(GameObject))
                {
                    GameObject obj = Obj(f.Name, c.transform);
                    // A GameObject field whose name is in panels also gets a UIPanel, added
                    // directly rather than through requires.
                    if (panels.Contains(f.Name))
                        obj.AddComponent<UIPanel>();
                    value = obj;
                }
                else if (ft == typeof(Transform))
                    value = Obj(f.Name, c.transform).transform;
                else if (ft == typeof(AudioClip))
                    value = new AudioClip { name = f.Name };
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                {
                    // A component already on the object is reused, except a UIWidget: a widget
                    // field gets its own child object even when this object has a widget.
                    Component own = c.GetComponent(ft);
                    if (own != null && !(own is UIWidget))
                        value = own;
                    else if (ft.Assembly == game && buildingPrefab)
                        continue;
                    else if (shared.TryGetValue(ft, out Component one))
                        value = one;
                    else
                    {
                        // A component type that is neither shared nor already on the object gets a
                        // new child named after the field. Game scripts made this way are filled
                        // recursively, but they are not added to shared.
                        Component made = Add(Obj(f.Name, c.transform), ft);
                        if (ft.Assembly == game)
                            Fill(made);
                        value = made;
                    }
                }
                // An abstract component type, or any other unhandled type, leaves the value null
                // and the field unset.
                if (value != null)
                    f.SetValue(c, value);
                // fieldNeeds is only reached for fields that were empty and handled here. The
                // extra components go on the object the new value stands for.
                if (fieldNeeds.TryGetValue(f.Name, out Type[] needs))
                    foreach (Type need in needs)
                        Add(((value as Component)?.gameObject ?? value as GameObject), need);
            }
        }
    }
}
