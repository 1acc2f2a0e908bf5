// The two scenes the Unity editor would hold, built in code: 0 the splash, 1 the game.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Rects passed to the Ui, Btn and Label helpers are in canvas pixels of a W × H screen with y
/// growing upward, as the top bar at y = 1770 of 1920 shows.
/// </summary>
public static class Scenes
{
    const int W = 1080, H = 1920;
    /// <summary>
    /// Layer 5 is Unity's built-in UI layer; layer 8 marks the skins backdrop.
    /// </summary>
    const int UILayer = 5, BackgroundLayer = 8;

    public static void Register()
    {
        // Index 0 is what Program loads first, and index 1 what gotoMain loads once the splash
        // time is up.
        SceneManager.RegisterBuilder(0, BuildSplash);
        SceneManager.RegisterBuilder(1, BuildGame);
    }

    public static void BuildSplash()
    {
        // Both builders add a DataCtrl before any other object in their scene.
        Make("DataCtrl").AddComponent<DataCtrl>();
        GameObject canvas = Ui("Canvas", null);
        canvas.AddComponent<Splash>().famous = Label("Famous", canvas, "");
        // gotoMain switches to scene 1 after its splashTime of 2 seconds.
        Make("GotoMain").AddComponent<gotoMain>();
    }

    public static void BuildGame()
    {
        Make("DataCtrl").AddComponent<DataCtrl>();

        // The camera looks at the play plane z = 0 from z = 10, turned so that screen-left is world +X.
        GameObject cam = Make("Main Camera", null, new Vector3(0, 0, 10));
        cam.tag = "MainCamera";
        cam.transform.eulerAngles = new Vector3(0, 180, 0);
        cam.AddComponent<Camera>().fieldOfView = 60;

        // Silent placeholder sounds, one per AudioType.
        AudioCtrl audio = Make("AudioCtrl").AddComponent<AudioCtrl>();
        // The clips are made in the enum's name order, the order AudioCtrl indexes them by
        // (int)type.
        string[] sounds = Enum.GetNames(typeof(AudioType));
        audio.clips = new AudioClip[sounds.Length];
        for (int i = 0; i < sounds.Length; i++)
        {
            // Names starting with BGM get 60 s and the rest 0.3 s, so at 44100 Hz a short clip has
            // 0.3 × 44100 = 13230 samples.
            float length = sounds[i].StartsWith("BGM") ? 60f : 0.3f;
            audio.clips[i] = AudioClip.Create(sounds[i], (int)(length * 44100), 1, 44100, false);
        }

        // Scenery: the background (themes and moon inside), the skin effects, the front platform.
        GameObject bg = Make("Background", null, new Vector3(0, 0, -1));
        // At z = -1 the background is farther from the camera at z = 10 than the play plane, so it
        // sits behind the balls.
        bg.AddComponent<SpriteRenderer>();
        // Make sets the world position after parenting, so the moon stands at (-1.5, 4, -1) in the
        // world, not offset from the background.
        GameObject moon = Make("Moon", bg, new Vector3(-1.5f, 4f, -1));
        GameObject effects = Make("Effects");
        GameObject platform = Make("Platform", null, new Vector3(0, -5.5f, 0));
        // Each array holds one object per skin, index 0 to 2, all hidden here; UICtrl and
        // SkinAnimEvent receive the very same arrays.
        GameObject[] themes = new GameObject[3], fx = new GameObject[3], fronts = new GameObject[3];
        Sprite[] bgSprites = new Sprite[3];
        for (int i = 0; i < 3; i++)
        {
            themes[i] = Hidden(Make("Theme" + i, bg));
            fx[i] = Hidden(Make("Effect" + i, effects));
            fronts[i] = Hidden(Make("Front" + i, platform));
            bgSprites[i] = Spr("bg" + i);
        }

        // The ground (top at y = -5) and the walls, whose inner faces MyGame puts at the screen edges.
        GameObject ground = Make("Ground", null, new Vector3(0, -5.5f, 0));
        ground.tag = "Ground";
        // Centred at y = -5.5, the box spans y = -6 to -5 and x = -10 to 10, wider than the 6.5
        // gap between the walls.
        ground.AddComponent<BoxCollider>().size = new Vector3(20, 1, 4);
        // Side +1 gives WallLeft and -1 gives WallRight, since screen-left is world +X under the
        // turned camera.
        GameObject wallLeft = Wall("WallLeft", 1);
        GameObject wallRight = Wall("WallRight", -1);

        // The cannon: bullets leave from a point just above it; its trigger meets balls and coins.
        GameObject emitter = Make("Emitter", null, new Vector3(0, -4.5f, 0));
        // BulletPos is placed in world coordinates, 0.6 above the cannon at y = -4.5.
        emitter.AddComponent<Emitter>().bulletPosObj = Make("BulletPos", emitter, new Vector3(0, -3.9f, 0));
        emitter.AddComponent<EmitterCollision>();
        BoxCollider cannonBox = emitter.AddComponent<BoxCollider>();
        cannonBox.size = new Vector3(0.8f, 1, 1);
        // As a trigger, the 0.8-wide box reports balls and coins touching the cannon without
        // pushing them.
        cannonBox.isTrigger = true;
        emitter.AddComponent<MeshRenderer>();

        GameObject bullet = Make("Bullet");
        bullet.tag = "Bullet";
        bullet.AddComponent<Bullet>();
        Sphere(bullet, 0.05f, true);
        // Host.MakePrefab is called on each template (bullet, balls, coins, most effects) only
        // once it is fully built.
        Host.MakePrefab(bullet);

        GameObject mgr = Make("ScriptsMgr");
        MyGame game = mgr.AddComponent<MyGame>();
        game.moon = moon;
        game.emitter = emitter;
        game.wallLeft = wallLeft;
        game.wallRight = wallRight;
        // UtilsCtrl gets the same cannon object as MyGame.
        mgr.AddComponent<UtilsCtrl>().emitter = emitter;
        EnemysPool balls = mgr.AddComponent<EnemysPool>();
        balls.enemySPrefab = BallPrefab("BallS", 0.3f);
        balls.enemyMPrefab = BallPrefab("BallM", 0.5f);
        balls.enemyLPrefab = BallPrefab("BallL", 0.7f);
        mgr.AddComponent<BulletsPool>().bulletObj = bullet;
        CoinsPool coins = mgr.AddComponent<CoinsPool>();
        coins.coinSPrefab = CoinPrefab("CoinS", 0.1f);
        coins.coinMPrefab = CoinPrefab("CoinM", 0.15f);
        coins.coinLPrefab = CoinPrefab("CoinL", 0.2f);
        ParticlePool particles = mgr.AddComponent<ParticlePool>();
        // Five effects become templates; ParticleBoom stays one hidden scene object, and the four
        // timed effects below are plain hidden objects with no particle system child.
        particles.particleBoomObj = Particle("ParticleBoomObj", true);
        particles.particleHitObj = Particle("ParticleHit", true);
        particles.particleCoins = Particle("ParticleCoins", true);
        particles.particleSmoke = Particle("ParticleSmoke", true);
        particles.particleFire = Particle("ParticleFire", true);
        particles.particleBoom = Particle("ParticleBoom", false);
        particles.particleShield = Hidden(Make("ParticleShield"));
        particles.particleIce = Hidden(Make("ParticleIce"));
        particles.particleDouble = Hidden(Make("ParticleDouble"));
        particles.particleMad = Hidden(Make("ParticleMad"));
        ShakeCtrl shake = mgr.AddComponent<ShakeCtrl>();
        shake.MainCamera = cam.transform;
        shake.Bg = bg.transform;
        shake.Platform = platform.transform;

        // The boss waits out of view and comes down to showPos for its stage.
        GameObject boss = Make("BossObject", null, new Vector3(0, 12, 0));
        boss.tag = "Enemy";
        // Make sets y = 12 before BossCtrl is added, so its Awake records that spot as the one the
        // boss returns to when beaten.
        boss.AddComponent<BossCtrl>().showPos = new Vector3(0, 3.5f, 0);
        // A trigger sphere of radius 1, so BossCtrl's OnTriggerEnter sees the bullets.
        Sphere(boss, 1f, true);
        boss.AddComponent<MeshRenderer>();

        // The canvas comes last, since it needs the background and the skin arrays made above.
        BuildCanvas(bg, themes, fx, fronts, bgSprites);
        Make("EventSystem").AddComponent<EventSystem>();
    }

    static void BuildCanvas(GameObject bg, GameObject[] themes, GameObject[] fx, GameObject[] fronts, Sprite[] bgSprites)
    {
        GameObject canvas = Ui("Canvas", null);
        UICtrl ui = canvas.AddComponent<UICtrl>();
        ui.gameScore = Label("Score", canvas, "0");
        ui.gameBestScore = Label("BestScore", canvas, "");
        ui.gameCoins = Label("Coins", canvas, "0");
        ui.stageBar = Ui("StageBar", canvas).AddComponent<Image>();
        ui.lifeBar = Ui("LifeBar", canvas).AddComponent<Image>();
        ui.progressText = Label("Progress", canvas, "");
        ui.warning = Hidden(Label("Warning", canvas, "WARNING").gameObject);
        ui.background = bg;
        ui.themes = themes;
        ui.effects = fx;
        ui.fronts = fronts;
        ui.bgSprites = bgSprites;
        Label("FPS", canvas, "").gameObject.AddComponent<FPSCounter>();

        // Top bar: rank and skins on the left; the settings buttons on the right.
        Button rank = Btn("BtnRank", canvas, new Rect(0, 1770, 150, 150), null);
        rank.onClick.AddListener(rank.gameObject.AddComponent<RankList>().onBntRank);
        // The lambda reads skin when clicked, not now; the variable is filled at the SkinsObject
        // step below, before any click can come.
        SkinAnimEvent skin = null;
        Btn("BtnSkins", canvas, new Rect(150, 1770, 150, 150), () => skin.BtnSkins());

        GameObject start = Ui("StartObject", canvas);
        start.AddComponent<StartAminEvent>();
        // Two animation events: AnimFunc(0) in state 0 after 1 s, and AnimFunc(1) in state 2 after
        // 0.5 s.
        Anim(start, (0, 1f, 0), (2, 0.5f, 1));

        GameObject settingsObj = Ui("Settings", start);
        SettingAnimEvent settings = settingsObj.AddComponent<SettingAnimEvent>();
        Anim(settingsObj, (1, 0.3f, 0), (2, 0.3f, 1));
        // The settings buttons stack down from the top right, 150 px apart, with centres at y =
        // 1845, 1695 and 1545.
        Btn("BtnSettings", settingsObj, new Rect(930, 1770, 150, 150), settings.BtnSettings);
        settings.vibrate = Btn("BtnVibrate", settingsObj, new Rect(930, 1620, 150, 150), settings.BtnVibrate).gameObject;
        settings.sound = Btn("BtnSound", settingsObj, new Rect(930, 1470, 150, 150), settings.BtnSound).gameObject;
        settings.vibrateSprite = Spr("vibrate");
        settings.vibrateOffSprite = Spr("vibrateOff");
        settings.soundSprite = Spr("sound");
        settings.soundOffSprite = Spr("soundOff");

        // The bottom panel: four tabs, what the chosen one offers, and the upgrade button.
        GameObject upgradeObj = Ui("UpgradeObject", start, new Rect(0, 0, W, 500));
        // The panel covers the full width and the bottom 500 px of the screen.
        UpgradeAnimEvent upgrade = upgradeObj.AddComponent<UpgradeAnimEvent>();
        // An animator with no events.
        Anim(upgradeObj);
        upgrade.bg = Ui("Bg", upgradeObj).AddComponent<Image>();
        upgrade.desc = Label("Desc", upgradeObj, "");
        upgrade.lv = Label("Lv", upgradeObj, "");
        upgrade.value = Label("Value", upgradeObj, "");
        upgrade.cost = Label("Cost", upgradeObj, "");
        upgrade.selects = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            // The loop's i is one shared variable, so a lambda using it would see 4 once the loop
            // ends; tab copies it on each pass, giving the tabs 1 to 4.
            int tab = i + 1;
            // Four 270 px tabs fill the 1080 px width at the panel's top, y = 380 to 500.
            Button b = Btn("Tab" + tab, upgradeObj, new Rect(i * 270, 380, 270, 120), () => upgrade.OnBtnFunc(tab));
            upgrade.selects[i] = Ui("Select", b.gameObject).AddComponent<Image>();
        }
        // Centred at x = 540, the middle of the screen.
        upgrade.upgrade = Btn("BtnUpgrade", upgradeObj, new Rect(340, 40, 400, 150), upgrade.Upgrade).gameObject;

        // The revive and game-over panels, hidden at first inside the (active, untouchable) OverPanel; each covers the screen when shown.
        GameObject overPanelObj = Ui("OverPanel", start);
        OverPanel overPanel = overPanelObj.AddComponent<OverPanel>();
        GameObject pause = Ui("Pause", overPanelObj, new Rect(0, 0, W, H));
        Revive revive = pause.AddComponent<Revive>();
        revive.progress = Ui("Progress", pause).AddComponent<Image>();
        Btn("BtnRevive", pause, new Rect(290, 800, 500, 200), revive.Reveie);
        revive.noThanks = Btn("BtnNoThanks", pause, new Rect(290, 500, 500, 150), revive.NoThanks).gameObject;
        GameObject overObj = Ui("Over", overPanelObj, new Rect(0, 0, W, H));
        Over over = overObj.AddComponent<Over>();
        over.gameCoins = Label("Coins", overObj, "0");
        over.doubleCoins = Btn("BtnDouble", overObj, new Rect(290, 800, 500, 200), over.DoubleCoins).gameObject;
        Btn("BtnRestart", overObj, new Rect(290, 500, 500, 150), over.Restart);
        overPanel.pauseObj = Hidden(pause);
        // Both are hidden only after their children and scripts are in place.
        overPanel.overObj = Hidden(overObj);

        // The skins view, on top of everything: a backdrop (touching it closes the view) and three skins.
        GameObject skinsObj = Ui("SkinsObject", canvas);
        skin = skinsObj.AddComponent<SkinAnimEvent>();
        Anim(skinsObj, (1, 0.3f, 0));
        // The backdrop is full-screen and sits in layer 8.
        Ui("Backdrop", skinsObj, new Rect(0, 0, W, H)).layer = BackgroundLayer;
        skin.background = bg;
        skin.themes = themes;
        skin.effects = fx;
        skin.fronts = fronts;
        skin.sprite = bgSprites;
        // Selected is a marker image with no rect, so it takes no touches.
        skin.selected = Ui("Selected", skinsObj).AddComponent<Image>().gameObject;
        skin.skins = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            int n = i;
            // Three 300 px cards at x = 90, 390 and 690 span 90 to 990, centred on 540; n is
            // copied for the same reason as tab above.
            skin.skins[i] = Btn("Skin" + i, skinsObj, new Rect(90 + 300 * i, 760, 300, 400), () => skin.OnBtnSkin(n)).gameObject;
        }
        // The whole skins view starts hidden, after its buttons are wired.
        Hidden(skinsObj);
    }

    // ---- helpers ----

    static GameObject Make(string name, GameObject parent = null, Vector3 pos = default)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // worldPositionStays false keeps the local transform, but the next line sets the world
            // position anyway, so every pos given to Make is in world space.
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.position = pos;
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>A UI object in layer "UI"; a rect (screen pixels) makes it take touches, centred there.</summary>
    static GameObject Ui(string name, GameObject parent, Rect rect = default)
    {
        // The object sits at the rect's centre: Rect(930, 1770, 150, 150) gives (1005, 1845, 0),
        // and the default empty rect puts it at the origin.
        GameObject go = Make(name, parent, new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2, 0));
        go.layer = UILayer;
        go.screenRect = rect;
        return go;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A button with an image, its click wired to the script method as the editor does.</summary>
    static Button Btn(string name, GameObject parent, Rect rect, UnityAction onClick)
    {
        GameObject go = Ui(name, parent, rect);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        // A null action leaves the click unwired, as for BtnRank, which adds its listener
        // afterwards.
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        return b;
    }

    /// <summary>An animator whose clips' events are (state, delay, argument of AnimFunc).</summary>
    static void Anim(GameObject go, params (int state, float delay, int arg)[] events)
    {
        Animator a = go.AddComponent<Animator>();
        foreach (var e in events)
        {
            // Events are added in the order given.
            a.AddEvent(e.state, e.delay, e.arg);
        }
    }

    static Sprite Spr(string name)
    {
        // Each sprite gets its own blank 64 × 64 texture with a centred pivot, so only its name
        // tells sprites apart in Show's output.
        Sprite s = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    static void Sphere(GameObject go, float radius, bool trigger)
    {
        SphereCollider c = go.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
    }

    /// <summary>A tall solid wall; side +1 is the +X (screen-left) one. The box sits outside its x.</summary>
    static GameObject Wall(string name, int side)
    {
        GameObject go = Make(name, null, new Vector3(3.25f * side, 0, 0));
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(1, 30, 4);
        // The centre is pushed half the box's 1-unit width outward, so the inner face lies on x =
        // 3.25 × side: WallLeft spans x = 3.25 to 4.25 and y = -5 to 25.
        box.center = new Vector3(0.5f * side, 10, 0);
        return go;
    }

    /// <summary>A ball prefab: one ball per skin (enemyObj) and per bonus kind (specialObj), all hidden.</summary>
    static GameObject BallPrefab(string name, float radius)
    {
        GameObject root = Make(name);
        EnemyObject eo = root.AddComponent<EnemyObject>();
        // Child order is the index order: enemyObj 0 to 2 are the skins, and specialObj 0 to 4 run
        // Bomb, Ice, Mad, Double, BossBall.
        eo.enemyObj = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            eo.enemyObj[i] = Ball("Skin" + i, root, radius);
        }
        string[] kinds = { "Bomb", "Ice", "Mad", "Double", "BossBall" };
        eo.specialObj = new GameObject[kinds.Length];
        for (int i = 0; i < kinds.Length; i++)
        {
            eo.specialObj[i] = Ball(kinds[i], root, radius);
        }
        Host.MakePrefab(root);
        return root;
    }

    static GameObject Ball(string name, GameObject parent, float radius)
    {
        GameObject go = Make(name, parent);
        go.tag = "Enemy";
        Enemy enemy = go.AddComponent<Enemy>();
        // Balls float without gravity, while coins, below, fall under it.
        go.AddComponent<Rigidbody>().useGravity = false;
        Sphere(go, radius, false);
        go.AddComponent<MeshRenderer>();
        // Num carries the TextMesh that Show reads for the number on each ball.
        enemy.numObj = Make("Num", go);
        enemy.numObj.AddComponent<TextMesh>();
        return Hidden(go);
    }

    static GameObject CoinPrefab(string name, float radius)
    {
        GameObject go = Make(name);
        go.tag = "Gold";
        go.AddComponent<Coin>();
        go.AddComponent<Rigidbody>().useGravity = true;
        Sphere(go, radius, false);
        go.AddComponent<MeshRenderer>();
        Host.MakePrefab(go);
        return go;
    }

    /// <summary>A one-shot effect: its "Particle System" child turns the root off once it has played.</summary>
    static GameObject Particle(string name, bool prefab)
    {
        GameObject root = Make(name);
        GameObject ps = Make("Particle System", root);
        // Every effect's particle system lasts 0.5 s.
        ps.AddComponent<ParticleSystem>().duration = 0.5f;
        ps.AddComponent<ParticleObject>();
        if (prefab)
        {
            Host.MakePrefab(root);
            return root;
        }
        // An effect that is not a template is returned hidden instead.
        return Hidden(root);
    }
}
