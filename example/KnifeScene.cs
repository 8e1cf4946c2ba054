/*
 * Builds the knife-throwing scene: a camera, a background, audio, the controller objects, a
 * trigger zone below the view, and a canvas holding every screen, tip and window. MakeAssets runs
 * on the first Build only. It fills the static fields with the shop, level and trunk assets and
 * the prefab templates, all under one holder that survives scene loads. Build then wires those
 * fields, and the objects it has just created, into the GameController's settings objects. The
 * small helpers create named child objects with components attached and return them for this
 * wiring.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's one scene, built in code as a Unity scene holds it: objects, components and their
/// inspector values. There is no art: every sprite and clip is a blank placeholder with a name. The
/// prefabs and assets are made once and kept through SceneManager.LoadScene, as assets are.
/// </summary>
public static class KnifeScene
{
    /// <summary>
    /// Null until the first Build, then the inactive holder of every prefab, so it doubles as the
    /// flag that the assets already exist.
    /// </summary>
    static GameObject prefabs;
    /// <summary>
    /// The shop, level and trunk assets are made once and handed to each new GameController in
    /// Build.
    /// </summary>
    static ShopManager shop;
    static LevelManager levels;
    static trunksManager trunks;
    /// <summary>
    /// Templates kept under the inactive holder; Build only passes references to them into the UI
    /// settings.
    /// </summary>
    static GameObject lifePrefab, shopItemPrefab, rewardPrefab, bossFightPrefab, notificationPrefab;

    /// <summary>
    /// The builder that Host.Load and SceneManager.LoadScene call.
    /// </summary>
    public static void Build()
    {
        // Later loads skip this, so every scene built after the first shares the same assets and
        // prefabs.
        if (prefabs == null)
        {
            MakeAssets();
        }

        GameObject camera = Make("Main Camera", null);
        camera.tag = "MainCamera";
        // An orthographic size of 5 gives a view 10 world units high, centred on the origin.
        camera.AddComponent<Camera>().orthographicSize = 5;
        GameObject background = Make("Background", null);
        // The background sprite is 6 by 8 world units.
        background.AddComponent<SpriteRenderer>().sprite = Art("Background", 6, 8);
        background.AddComponent<BG_Scaler>();

        AudioManager audio = Make("AudioManager", null).AddComponent<AudioManager>();
        audio.Music = Sound("Music", true);
        audio.SFX = new[] { Sound("KnifeThrow"), Sound("TrunkHit"), Sound("KnifeHit"), Sound("BossFight"), Sound("ShopKnife-Select-Locked"), Sound("ShopKnife-Select-Unlocked") };
        Make("AdControl", null).AddComponent<AdControl>();
        Make("AdsManager", null).AddComponent<AdsManager>();
        GameController gc = Make("GameController", null).AddComponent<GameController>();
        GPS gps = Make("GPS", null).AddComponent<GPS>();

        // At y = -8 the 400 by 2 trigger spans y -9 to -7, just below the view's bottom edge at
        // -5.
        GameObject deadZone = Make("DeadZone", null);
        deadZone.tag = "DeathZone";
        deadZone.transform.position = new Vector2(0, -8);
        BoxCollider2D zone = deadZone.AddComponent<BoxCollider2D>();
        zone.isTrigger = true;
        zone.size = new Vector2(400, 2);
        deadZone.AddComponent<DeadZone>();

        Transform canvas = Make("Canvas", null).transform;

        // The cherries, shown on every screen, then the main menu
        Text cherries = Label("Cherries", canvas);
        GameObject menu = Panel("MainMenu", canvas);
        Text menuStage = Label("StageText", menu.transform);
        Text menuScore = Label("ScoreText", menu.transform);
        NewButton(menu.transform, "Play", gc.Play);
        NewButton(menu.transform, "Shop", gc.Shop);
        NewButton(menu.transform, "Settings", gc.Settings);
        Button menuReward = RewardButton(menu.transform, gc);
        Button freeCherry = NewButton(menu.transform, "FreeCherry");
        // The MainMenuWindow must be added before the next line looks it up with GetComponent.
        menu.AddComponent<MainMenuWindow>().freeCherryGo = freeCherry.gameObject;
        freeCherry.onClick.AddListener(menu.GetComponent<MainMenuWindow>().Btn_OnFreeCherryClick);
        Button visit = NewButton(menu.transform, "Visit");
        // The Visit2Earn script sits on the button itself. Its Coins object is a child of that
        // button.
        Visit2Earn visit2Earn = visit.gameObject.AddComponent<Visit2Earn>();
        visit2Earn.Coins = Make("Coins", visit.transform);
        visit2Earn.URL = "https://example.com/visit";
        visit.onClick.AddListener(visit2Earn.EarnByVisit);
        NewButton(menu.transform, "Leaderboard", gps.Leaderboard);
        NewButton(menu.transform, "Facebook", () => gc.Facebook("https://example.com/page"));
        // These two buttons get no listeners here; GPS only receives references to them.
        gps.buyads = NewButton(menu.transform, "BuyAds");
        gps.buyadsunlock = NewButton(menu.transform, "BuyAdsUnlock");
        // Empty parent, passed to _Menu as rewardUIContainer.
        GameObject rewardContainer = Make("RewardContainer", menu.transform);

        // Gameplay
        GameObject gameplay = Panel("Gameplay", canvas);
        gameplay.AddComponent<GamePlayWindow>();
        // Passed to GameplayMenu as UI.
        GameObject bannerContainer = Make("UI", gameplay.transform);
        Text stage = Label("Stage", gameplay.transform);
        Text score = Label("Score", gameplay.transform);
        GameObject levelContainer = Make("LevelContainer", gameplay.transform);
        // An Animator with no events added, so it fires nothing on its own.
        levelContainer.AddComponent<Animator>();
        var subLevels = new SubLevels
        {
            LevelContainer = levelContainer,
            Level_1 = Picture("Level_1", levelContainer.transform),
            Level_2 = Picture("Level_2", levelContainer.transform),
            Level_3 = Picture("Level_3", levelContainer.transform),
            Level_4 = Picture("Level_4", levelContainer.transform),
            Boss = Picture("Boss", levelContainer.transform),
            // The hidden serialized value of the scene: the first stage starts at its first level.
            OnLevel_1 = true,
        };
        GameObject lives = Make("Lives", gameplay.transform);
        // This offset is in canvas units, relative to the Gameplay panel.
        lives.transform.localPosition = new Vector2(-142.95f, 800);

        // Shop
        GameObject shopPanel = Panel("Shop", canvas);
        shopPanel.AddComponent<ShopWindow>();
        GameObject items = Make("Items", shopPanel.transform);
        GameObject unlockPanel = Make("UnlockNow", shopPanel.transform);
        UnlockNowItem unlockNow = unlockPanel.AddComponent<UnlockNowItem>();
        unlockNow.ItemPrice = Label("Price", unlockPanel.transform);
        NewButton(unlockPanel.transform, "Buy", unlockNow.Buy);
        // The Close button gets a UIButtonActivate with the unlock panel as its target and false
        // as its state.
        UIButtonActivate close = NewButton(unlockPanel.transform, "Close").gameObject.AddComponent<UIButtonActivate>();
        close.target = unlockPanel;
        close.state = false;
        // The button is kept so that _Shop can reach it as RandomUnlock.
        Button randomUnlock = NewButton(shopPanel.transform, "RandomUnlock", gc.RandomUnlock);
        Text unlocked = Label("Unlocked", shopPanel.transform);
        Image preview = Picture("Preview", shopPanel.transform);
        // This works because ShopWindow was added to the panel above.
        NewButton(shopPanel.transform, "FreeCherry", shopPanel.GetComponent<ShopWindow>().Btn_OnFreeCherryClick);
        NewButton(shopPanel.transform, "Back", () => gc.Back(false));
        NewButton(shopPanel.transform, "Home", gc.MainMenu);

        // Settings: a stored 0 is on. Sounds and VFX hold AudioManager's "SFX" and "Music".
        GameObject settings = Panel("Settings", canvas);
        // Each toggle's button is made without listeners. Listeners run in the order they are
        // added, so the toggle's own OnToggle runs before GameController.AudioSetting and
        // SFXSetting.SFXAudioSetting.
        mToggle sounds = Toggle(settings.transform, "Sound", "SFX", true);
        SFXSetting sfxSetting = sounds.gameObject.AddComponent<SFXSetting>();
        sfxSetting._openSprite = Art("SoundOn");
        sfxSetting._closeSprite = Art("SoundOff");
        sounds.GetComponent<Button>().onClick.AddListener(sounds.OnToggle);
        sounds.GetComponent<Button>().onClick.AddListener(gc.AudioSetting);
        sounds.GetComponent<Button>().onClick.AddListener(sfxSetting.SFXAudioSetting);
        mToggle music = Toggle(settings.transform, "Music", "Music", true);
        music.GetComponent<Button>().onClick.AddListener(music.OnToggle);
        music.GetComponent<Button>().onClick.AddListener(gc.MusicSetting);
        // LeftHand defaults to false and has only the toggle's own handler, with no controller
        // call.
        mToggle leftHand = Toggle(settings.transform, "LeftHand", "LeftHand", false);
        leftHand.GetComponent<Button>().onClick.AddListener(leftHand.OnToggle);
        NewButton(settings.transform, "Back", () => gc.Back(false));

        // Game over
        GameObject gameOver = Panel("GameOver", canvas);
        gameOver.AddComponent<GameOverWindow>();
        Text totalScore = Label("TotalScore", gameOver.transform);
        Text totalStage = Label("TotalStage", gameOver.transform);
        NewButton(gameOver.transform, "Retry", gc.Retry);
        // Home here calls Restart, while the shop's Home calls MainMenu.
        NewButton(gameOver.transform, "Home", gc.Restart);
        Button gameOverReward = RewardButton(gameOver.transform, gc);
        NewButton(gameOver.transform, "Shop", gc.Shop);

        // The revive window, shown by GPS.ReviveShow
        GameObject revive = Make("ReviveWindow", canvas);
        ReviveWindow reviveWindow = revive.AddComponent<ReviveWindow>();
        reviveWindow._reviveImage = Picture("Ring", revive.transform);
        NewButton(revive.transform, "Revive", reviveWindow.Btn_OnReviveClick);
        NewButton(revive.transform, "Result", reviveWindow.Btn_OnResultClick);
        revive.SetActive(false);
        gps.reviveGo = revive;

        // Tips
        TipControl tips = Make("Tips", canvas).AddComponent<TipControl>();
        CherryTip cherryTip = Make("CherryTip", tips.transform).AddComponent<CherryTip>();
        Label("CherryTipText", cherryTip.transform, "+20 cherries");
        NewButton(cherryTip.transform, "OK", cherryTip.Btn_OnSureClick);
        ExitTip exitTip = Make("ExitTip", tips.transform).AddComponent<ExitTip>();
        Label("ExitTipText", exitTip.transform, "Quit the game?");
        NewButton(exitTip.transform, "Yes", exitTip.Btn_OnSureClick);
        NewButton(exitTip.transform, "No", exitTip.Btn_OnCancelClick);
        // TipControl holds both tip objects, which are created as its children.
        tips._cherryTipGo = cherryTip.gameObject;
        tips._exitTipGo = exitTip.gameObject;

        // This needs gps from above and shop, levels and trunks from MakeAssets, so it must come
        // after both.
        gc.GameControllerMenu = new _GameController
        {
            shopManager = shop,
            levelManager = levels,
            TrunksManager = trunks,
            gps = gps,
            Cherries = 120,
            TimeScale = 1,
            IsTesting = false,
        };
        // Every screen object and label created above is handed to the UI manager here.
        gc.UIManagerMenu = new _UIManager
        {
            MainMenu = new _Menu
            {
                MainMenu = menu,
                mmStageText = menuStage,
                mmScoreText = menuScore,
                Cherries = cherries,
                rewardPrefab = rewardPrefab,
                rewardNotificationPrefab = notificationPrefab,
                rewardUIContainer = rewardContainer,
                rewardNotificationIcon = Art("Cherry"),
                rewardNotificationColor = new Color(1, 0.8f, 0.2f),
            },
            GameplayMenu = new _GamePlay
            {
                Gameplay = gameplay,
                UI = bannerContainer,
                BossFight = bossFightPrefab,
                CurrentScore = score,
                CurrentLevelColor = new Color(1, 1, 1),
                LockedLevelColor = new Color(0.4f, 0.4f, 0.4f),
                BossLevelColor = new Color(1, 0.2f, 0.2f),
                level = new Level { Stage = stage, subLevels = subLevels },
                RemaingLifeColor = new Color(1, 1, 1),
                UsedLifeColor = new Color(0.3f, 0.3f, 0.3f),
                spawnLives = new SpawnLives { LifePrefab = lifePrefab, livesContainer = lives },
            },
            ShopMenu = new _Shop
            {
                Shop = shopPanel,
                ItemPrefab = shopItemPrefab,
                ItemsContainer = items,
                unlockNowItem = unlockNow,
                RandomUnlock = randomUnlock,
                TotalUnlockedKnifes = unlocked,
                KnifePreview = preview,
            },
            SettingsMenu = new _Settings { Settings = settings, Sounds = sounds, VFX = music, LeftHand = leftHand },
            GameOverMenu = new _GameOver { GameOver = gameOver, TotalScores = totalScore, TotalStages = totalStage },
        };
        // One timer object serves both reward buttons. A msToWait of 30000 is 30 seconds.
        gc.rewardTimer = new _reward
        {
            menuReward = menuReward,
            gameOverReward = gameOverReward,
            msToWait = 30000,
            ReadyColor = new Color(0.2f, 0.8f, 0.2f),
            MenuWaitColor = new Color(0.5f, 0.5f, 0.5f),
            GameOverWaitColor = new Color(0.3f, 0.3f, 0.3f),
        };
    }

    /// <summary>
    /// The prefabs, under an inactive holder so that they don't run until cloned, and the assets
    /// that name them.
    /// </summary>
    static void MakeAssets()
    {
        // The holder is deactivated first, so children made under it stay inactive in the
        // hierarchy until cloned out. DontDestroyOnLoad keeps it when the scene reloads.
        prefabs = Make("Prefabs", null);
        prefabs.SetActive(false);
        Object.DontDestroyOnLoad(prefabs);
        Transform holder = prefabs.transform;

        // Four knives are priced 0, 100, 250 and 500.
        shop = ScriptableObject.CreateInstance<ShopManager>();
        shop.Knifes = new[] { KnifeItem(holder, "Knife1", 0), KnifeItem(holder, "Knife2", 100), KnifeItem(holder, "Knife3", 250), KnifeItem(holder, "Knife4", 500) };
        // The free first knife starts purchased and in use, so the player owns a knife from the
        // start.
        shop.Knifes[0].isPurchased = shop.Knifes[0].isUsing = true;

        levels = ScriptableObject.CreateInstance<LevelManager>();
        // The stage ranges are 1 to 5 and 6 to int.MaxValue. They meet without a gap, and the
        // second has no practical end.
        levels.Levels = new List<_levels>
        {
            new _levels { level = "Easy", minStage = 1, maxStage = 5, normalKnifes = 3, bossKnifes = 4, rBossKnifes = 5, lBossKnifes = 6, nTrunkSpawns = 2, bTrunkSpawns = 3, nTrunkSpeed = 60, bTrunkSpeed = 90 },
            new _levels { level = "Hard", minStage = 6, maxStage = int.MaxValue, normalKnifes = 5, bossKnifes = 6, rBossKnifes = 7, lBossKnifes = 8, nTrunkSpawns = 3, bTrunkSpawns = 4, nTrunkSpeed = 90, bTrunkSpeed = 120 },
        };
        // Min and max pairs per boss type: 2 to 5 for one and 3 to 6 for the other.
        levels.bossSpawns = new _bossSpawns { rBossMin = 2, rBossMax = 5, lBossMin = 3, lBossMax = 6 };

        trunks = ScriptableObject.CreateInstance<trunksManager>();
        // Two normal trunks, plus one boss trunk for each of the three boss types.
        trunks.normalTrunks = new List<_GameObjects> { new _GameObjects { objects = TrunkPrefab(holder, "Pine") }, new _GameObjects { objects = TrunkPrefab(holder, "Birch") } };
        trunks.bossTrunks = new List<_bossTrunk>
        {
            new _bossTrunk { bossName = "Oak", bossType = _bossTrunk._bossType.Normal, Trunk = TrunkPrefab(holder, "Oak") },
            new _bossTrunk { bossName = "Maple", bossType = _bossTrunk._bossType.Rare, Trunk = TrunkPrefab(holder, "Maple") },
            new _bossTrunk { bossName = "Ebony", bossType = _bossTrunk._bossType.Legendary, Trunk = TrunkPrefab(holder, "Ebony") },
        };
        // The cherry is a kinematic body tagged Cherry with a 0.25-radius trigger.
        GameObject cherry = Body(holder, "Cherry", "Cherry");
        cherry.AddComponent<CircleCollider2D>().radius = 0.25f;
        // The circle just added is this object's only collider, so GetComponent returns it.
        cherry.GetComponent<Collider2D>().isTrigger = true;
        // The obstacle has the same "Player" tag and blade collider as the knife prefabs.
        GameObject obstacle = Body(holder, "Obstacle", "Player");
        Blade(obstacle);
        trunks.spawnObjects = new List<_GameObjects> { new _GameObjects { objects = cherry }, new _GameObjects { objects = obstacle } };

        lifePrefab = Make("Life", holder);
        // Just an Image, tinted through RemaingLifeColor and UsedLifeColor.
        lifePrefab.AddComponent<Image>();

        shopItemPrefab = Make("ShopItem", holder);
        ShopPrefabConfig tile = shopItemPrefab.AddComponent<ShopPrefabConfig>();
        tile.BG = Picture("BG", shopItemPrefab.transform);
        tile.Selected = Picture("Selected", shopItemPrefab.transform);
        tile.Icon = Picture("Icon", shopItemPrefab.transform);
        tile.ItemPurchasedColor = new Color(0.9f, 0.9f, 0.9f);
        tile.ItemUnPurchasedColor = new Color(0.2f, 0.2f, 0.2f);
        tile.ItemUnPurchasedBorderColor = new Color(0.6f, 0.2f, 0.2f);
        tile.ItemPurchasedBorderColor = new Color(0.2f, 0.8f, 0.2f);
        tile.ItemBorderDisabledColor = new Color(0, 0, 0, 0);
        tile.ItemPurchasedIconColor = new Color(1, 1, 1);
        tile.ItemUnPurchasedIconColor = new Color(0, 0, 0);
        tile.PreviewKnifeColor = new Color(0.1f, 0.1f, 0.1f);
        // The button goes on the tile root, so clicking anywhere on the tile calls BuyOrUse.
        shopItemPrefab.AddComponent<Button>().onClick.AddListener(tile.BuyOrUse);

        rewardPrefab = Make("RewardPopup", holder);
        rewardPrefab.AddComponent<Text>().text = "+100";
        // RewardAnimEnd is sent to the popup's scripts 1 second of scaled time after a clone is
        // enabled.
        Clip(rewardPrefab, "RewardAnimEnd", 1);

        bossFightPrefab = Make("BossFight", holder);
        BossFightConfig banner = bossFightPrefab.AddComponent<BossFightConfig>();
        banner.title = Picture("Title", bossFightPrefab.transform);
        Label("TitleText", banner.title.transform);
        banner.Rare = new Color(0.2f, 0.4f, 1);
        banner.Legendary = new Color(1, 0.6f, 0);
        Animator bannerClip = bossFightPrefab.AddComponent<Animator>();
        // BFAwake is sent as soon as the banner is enabled, and BFEnd 1.5 seconds later.
        bannerClip.AddEvent("BFAwake", 0);
        bannerClip.AddEvent("BFEnd", 1.5f);

        notificationPrefab = Make("Notification", holder);
        Notification card = notificationPrefab.AddComponent<Notification>();
        card.title = Label("Title", notificationPrefab.transform);
        card.desc = Label("Description", notificationPrefab.transform);
        card.thumbnail = Picture("Thumbnail", notificationPrefab.transform);
        card.thumbnailbg = Picture("ThumbnailBG", notificationPrefab.transform);
        // The card stays up for 3 seconds before RewardAnimEnd is sent.
        Clip(notificationPrefab, "RewardAnimEnd", 3);
    }

    /// <summary>
    /// With worldPositionStays false the new object keeps its local defaults under the parent; a
    /// null parent makes it a scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// The bounds are centred on the origin, so the default sprite is 1 by 1 world unit.
    /// </summary>
    static Sprite Art(string name, float width = 1, float height = 1)
    {
        return new Sprite { name = name, bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0)) };
    }

    static _sounds Sound(string name, bool loop = false)
    {
        // Volume and pitch start at 1, and only the music passes loop as true.
        return new _sounds { audioName = name, audioClip = new AudioClip { name = name }, loop = loop, volume = 1, pitch = 1 };
    }

    /// <summary>
    /// With the default empty text, the label stays blank until game code fills it.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Image>();
    }

    /// <summary>
    /// Because onClick is params, a button can be made with no listeners and given them later, as
    /// the toggles and several buttons are.
    /// </summary>
    static Button NewButton(Transform parent, string name, params UnityAction[] onClick)
    {
        Button b = Make(name, parent).AddComponent<Button>();
        foreach (UnityAction call in onClick)
        {
            b.onClick.AddListener(call);
        }
        return b;
    }

    /// <summary>
    /// A reward button: an Image and a child Text that shows the countdown or READY.
    /// </summary>
    static Button RewardButton(Transform parent, GameController gc)
    {
        // The Image is added after the Button, and the RewardTime label is its only child.
        Button b = NewButton(parent, "Reward", gc.RewardClick);
        b.gameObject.AddComponent<Image>();
        Label("RewardTime", b.transform);
        return b;
    }

    /// <summary>
    /// A screen: active at load, its default clip ends after 0.3 s, so that UITransition then
    /// closes the screens that are not current.
    /// </summary>
    static GameObject Panel(string name, Transform parent)
    {
        // Every screen closes this way: one event, 0.3 seconds after it is enabled.
        GameObject panel = Make(name, parent);
        Clip(panel, "OnAnimEnd", 0.3f);
        return panel;
    }

    /// <summary>
    /// An event with no parameter starts whenever the object is enabled. It is sent by name to the
    /// scripts on the object, which include the UIanim added next.
    /// </summary>
    static void Clip(GameObject go, string method, float delay)
    {
        go.AddComponent<Animator>().AddEvent(method, delay);
        go.AddComponent<UIanim>();
    }

    /// <summary>
    /// The Animator is stored on the toggle as anim, and the key is the PlayerPrefs name it uses.
    /// </summary>
    static mToggle Toggle(Transform parent, string name, string key, bool byDefault)
    {
        Button b = NewButton(parent, name);
        b.gameObject.AddComponent<Image>();
        mToggle toggle = b.gameObject.AddComponent<mToggle>();
        toggle.anim = b.gameObject.AddComponent<Animator>();
        toggle.playerPrefString = key;
        toggle.ByDefault = byDefault;
        return toggle;
    }

    static GameObject Body(Transform parent, string name, string tag)
    {
        GameObject go = Make(name, parent);
        go.tag = tag;
        // Kinematic, so gravity and collisions don't move the body; only scripts do.
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        return go;
    }

    static void Blade(GameObject go)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        // The box is 0.3 wide and 1.2 tall, and it is a trigger, so hits are reported without any
        // physical push.
        box.size = new Vector2(0.3f, 1.2f);
        box.isTrigger = true;
    }

    /// <summary>
    /// A knife prefab, named as its shop item, below the screen until it slides up.
    /// </summary>
    static Items KnifeItem(Transform parent, string name, int price)
    {
        GameObject go = Body(parent, name, "Player");
        // At y = -4.5 the knife sits just inside the view's bottom edge at -5.
        go.transform.position = new Vector2(0, -4.5f);
        Blade(go);
        Knife knife = go.AddComponent<Knife>();
        knife.offsetPosition = -0.2f;
        // The locked thumbnail is named after the knife plus "Locked", for example "Knife2Locked".
        return new Items { itemName = name, itemPrice = price, purchasedThumbnail = Art(name), unpurchasedThumbnail = Art(name + "Locked"), itemPrefab = go };
    }

    /// <summary>
    /// A trunk of radius 1.5 above the middle, with eight spawn points around its rim.
    /// </summary>
    static GameObject TrunkPrefab(Transform parent, string name)
    {
        // At y = 2 the trunk sits above centre, 6.5 units above the knife's start.
        GameObject go = Body(parent, name, "WoodenBox");
        go.transform.position = new Vector2(0, 2);
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = 1.5f;
        circle.isTrigger = true;
        go.AddComponent<Animator>();
        Trunk trunk = go.AddComponent<Trunk>();
        // Five speeds: forward, backward, still, and 1.5 times forward and backward.
        trunk.speeds = new List<float> { 1, -1, 0, 1.5f, -1.5f };
        trunk.swords = new List<GameObject>();
        trunk.SwordsContainer = Make("Swords", go.transform);
        trunk.SpawnPoints = new List<GameObject>();
        // The first three angles are 120 degrees apart. 150 and 30 come next, then 270, 0 and 180.
        foreach (float angle in new float[] { 90, 210, 330, 150, 30, 270, 0, 180 })
        {
            GameObject point = Make("SpawnPoint", go.transform);
            // The points sit at radius 1.7, 0.2 outside the 1.5 collider. For example, 90 degrees
            // gives (0, 1.7).
            point.transform.localPosition = OnRim(angle, 1.7f);
            // Turning by angle minus 90 points each point's up axis outward. At angle 0 the
            // rotation is -90, which turns up into +x.
            point.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
            trunk.SpawnPoints.Add(point);
        }
        return go;
    }

    static Vector2 OnRim(float degrees, float radius)
    {
        // Degrees are converted to radians. For example, 210 degrees at radius 1.7 gives about
        // (-1.472, -0.85).
        double r = degrees * System.Math.PI / 180;
        return new Vector2((float)(radius * System.Math.Cos(r)), (float)(radius * System.Math.Sin(r)));
    }
}
