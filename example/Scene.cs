// The host's part of the one scene: the objects, components, field values and wiring that the Unity
// scene file held, built on the stand-in engine, with blank sprites and silent clips.
using System;
using System.Linq;
using CyneVik.GameConstructor;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Makes the scene in code: small helpers create named objects, and BuildAll wires managers,
/// prefabs, windows and buttons by assigning their fields directly.
/// </summary>
public static class Scene {
    /// <summary>
    /// Layer numbers used both to place objects on layers and in the collision rules at the start
    /// of BuildAll.
    /// </summary>
    public const int BallLayer = 8, SpellLayer = 9, BlockLayer = 10, LaserLayer = 11;
    /// <summary>
    /// Each pair is a level's width and row count: {12, 3} gives 12 / 2 = 6 blocks a row in 3 rows,
    /// 18 blocks.
    /// </summary>
    static readonly int[][] LevelShapes = { new[] { 8, 2 }, new[] { 10, 2 }, new[] { 12, 3 }, new[] { 6, 2 } };

    public static void Build (bool godmode, bool testmode) {
        // The whole scene is built inside the callback handed to Engine.Load.
        Engine.Load (() => BuildAll (godmode, testmode));
    }

    static GameObject Obj (string name, Transform parent, params Type[] types) {
        var g = new GameObject (name, types);
        // Passing false keeps the child's local position, rotation and scale as set, rather than
        // keeping its world placement.
        if (parent != null)
            g.transform.SetParent (parent, false);
        return g;
    }

    /// <summary>
    /// UI objects get a RectTransform from creation, as Unity UI elements use.
    /// </summary>
    static GameObject UI (string name, Transform parent) { return Obj (name, parent, typeof (RectTransform)); }

    static GameObject Prefab (GameObject g) {
        // Marks the object through Engine.MarkAsset and hands it back, so a call can wrap an
        // object just built.
        Engine.MarkAsset (g);
        return g;
    }

    static AudioClip Clip (string name) { return new AudioClip { name = name }; }

    static Text Label (Transform parent, string name, string text) {
        var t = UI (name, parent).AddComponent<Text> ();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The child Text named Label gives Host's click command a second name to match; listeners are
    /// added in the order given, so Resume runs ResumeGame, UnpausedGame and then CloseWindow.
    /// </summary>
    static Button Button (Transform parent, string name, string label, params UnityAction[] actions) {
        var g = UI (name, parent);
        var b = g.AddComponent<Button> ();
        Label (g.transform, "Label", label);
        foreach (var a in actions)
            b.onClick.AddListener (a);
        return b;
    }

    /// <summary>
    /// Its label is its name, and the added GameStateChanger carries the state the button leads to.
    /// </summary>
    static GameObject StateButton (Transform parent, string name, GameState target, params UnityAction[] actions) {
        var b = Button (parent, name, name, actions);
        b.gameObject.AddComponent<GameStateChanger> ()._target = target;
        return b.gameObject;
    }

    /// <summary>
    /// Sets the public activePart and inactivePart fields of T by reflection, filled with the On
    /// and Off children, so T must declare both or SetValue is called on a null field and throws.
    /// </summary>
    static T Toggle<T> (Transform parent, string name) where T : Component {
        var g = UI (name, parent);
        g.AddComponent<Toggle> ();
        Label (g.transform, "Label", name);
        var on = UI ("On", g.transform);
        var off = UI ("Off", g.transform);
        var t = g.AddComponent<T> ();
        t.GetType ().GetField ("activePart").SetValue (t, on);
        t.GetType ().GetField ("inactivePart").SetValue (t, off);
        return t;
    }

    // A window: its panel slides in with a DOTweenAnimation; the out-animation ends with the window
    // hidden, so that it opens again next time.
    static T Window<T> (Transform canvas, string name, out Transform panel) where T : WindowPopup {
        var g = UI (name, canvas);
        var w = g.AddComponent<T> ();
        var p = UI ("Panel", g.transform);
        // Tween ids come from the window's name: 'Pause' gives 'PauseIn' and 'PauseOut'.
        w.idAnimationIN = name + "In";
        w.idAnimationOUT = name + "Out";
        PanelTween (p, w.idAnimationIN, true);
        // The out-tween's completion deactivates the window object itself, not only its panel.
        PanelTween (p, w.idAnimationOUT, false).onComplete.AddListener (() => g.SetActive (false));
        w.animatedObj = new[] { p };
        w.AddingNeedComponents ();
        w.inAnim.GetComponent<DOTweenAnimation> ().onPlay.AddListener (w.OnPlayIn);
        var outAnim = w.outAnim.GetComponent<DOTweenAnimation> ();
        outAnim.onPlay.AddListener (w.OnPlayOut);
        outAnim.onComplete.AddListener (w.OnCompleteOut);
        panel = p.transform;
        return w;
    }

    /// <summary>
    /// Both tweens move the panel 1280 units down relative to where it is; as a 'from' tween the
    /// in-animation instead starts 1280 below and comes up into place.
    /// </summary>
    static DOTweenAnimation PanelTween (GameObject panel, string id, bool isFrom) {
        var a = panel.AddComponent<DOTweenAnimation> ();
        a.id = id;
        a.animationType = DG.Tweening.Core.DOTweenAnimationType.Move;
        a.endValueV3 = new Vector3 (0, -1280, 0);
        a.isRelative = true;
        a.isFrom = isFrom;
        // A zero-length out-animation, so that a window closed and opened in one call stays open.
        a.duration = isFrom ? 0.3f : 0;
        // Not auto-played, and not killed when done, so the window can play the same tween on
        // every open.
        a.autoPlay = false;
        a.autoKill = false;
        // Independent update lets the tweens run while timeScale is 0, which Host reports as
        // frozen.
        a.isIndependentUpdate = true;
        // Only the out-tween raises onComplete, which Window uses to hide the window.
        a.hasOnComplete = !isFrom;
        return a;
    }

    /// <summary>
    /// Three images, Star1 to Star3, all starting in the given color.
    /// </summary>
    static Image[] Stars (Transform parent, Color color) {
        return Enumerable.Range (1, 3).Select (i => {
            var s = UI ("Star" + i, parent).AddComponent<Image> ();
            s.color = color;
            return s;
        }).ToArray ();
    }

    static GameObject Ball (Transform parent, Vector3 at) {
        var g = Obj ("Ball", parent);
        // The Ball tag is what Block's hit checks look for, and BallLayer keeps balls from
        // colliding with each other or with lasers.
        g.tag = "Ball";
        g.layer = BallLayer;
        g.transform.localPosition = at;
        // No gravity: Ball sets its own velocity each physics step.
        g.AddComponent<Rigidbody> ().useGravity = false;
        g.AddComponent<BoxCollider> ().size = new Vector3 (0.5f, 0.5f, 1);
        var ball = g.AddComponent<Ball> ();
        ball.ballSprites = new[] { g.AddComponent<SpriteRenderer> () };
        ball.particles = new[] { Obj ("Trail", g.transform, typeof (ParticleSystem)).GetComponent<ParticleSystem> () };
        return g;
    }

    // A Classic level: paddle holding a ball, rows of blocks (one metal from the second level on) and
    // the hidden freeze area. Its blocks are the level's blockPrefab, the waves of Challenge.
    static LevelData Level (int number, int width, int rows) {
        var root = Obj ("Level" + number, null);
        var data = root.AddComponent<LevelData> ();
        data.widthLevel = width;
        var blocks = Obj ("Blocks" + number, root.transform);
        // Width / 2 blocks per row, 2 units apart: for width 8 the columns sit at x = -3, -1, 1, 3
        // and the rows at y = 1, 2; 1.9 wide leaves a 0.1 gap.
        for (int r = 0; r < rows; r++)
            for (int c = 0; c < width / 2; c++) {
                var b = Obj ("Block", blocks.transform);
                b.layer = BlockLayer;
                b.transform.localPosition = new Vector3 (-width / 2f + 1 + 2 * c, 1 + r, 0);
                b.AddComponent<BoxCollider> ().size = new Vector3 (1.9f, 0.9f, 1);
                // From level 2 on, the first block of the top row is metal: for level 2 (width 10,
                // 2 rows) it sits at x = -4, y = 2.
                b.AddComponent (number > 1 && r == rows - 1 && c == 0 ? typeof (BlockMetal) : typeof (Block));
            }
        // The whole Blocks group is the level's block prefab.
        data.blockPrefab = blocks;

        var paddle = Obj ("Paddle", root.transform);
        // Player is the tag Ball checks on contact.
        paddle.tag = "Player";
        paddle.AddComponent<BoxCollider> ();
        var layout = paddle.AddComponent<tk2dUILayout> ();
        // The bounds run from x 0 to 3; Gun1 and Gun2 sit near those ends at 0.3 and 2.7, and the
        // held ball at the middle, 1.5.
        layout.SetBounds (new Vector3 (0, -0.25f, 0), new Vector3 (3, 0.25f, 0));
        var player = paddle.AddComponent<Player> ();
        player.playerCollider = paddle.GetComponent<BoxCollider> ();
        player.gun1 = Obj ("Gun1", paddle.transform, typeof (tk2dSprite)).GetComponent<tk2dSprite> ();
        player.gun1.transform.localPosition = new Vector3 (0.3f, 0.6f, 0);
        player.gun2 = Obj ("Gun2", paddle.transform, typeof (tk2dSprite)).GetComponent<tk2dSprite> ();
        player.gun2.transform.localPosition = new Vector3 (2.7f, 0.6f, 0);
        player.magnitObject = Obj ("Magnit", paddle.transform);
        Ball (paddle.transform, new Vector3 (1.5f, 0.6f, 0));

        var freeze = Obj ("FreezeArea", root.transform);
        var area = freeze.AddComponent<BoxCollider> ();
        area.isTrigger = true;
        // The freeze area is 2 units wider than the level: 10 for width 8.
        area.size = new Vector3 (width + 2, 2, 1);
        var hum = freeze.AddComponent<AudioSource> ();
        hum.clip = Clip ("freezeZone");
        hum.loop = true;
        // The looping hum does not start by itself.
        hum.playOnAwake = false;
        freeze.AddComponent<FreezeArea> ();
        Prefab (root);
        return data;
    }

    static void BuildAll (bool godmode, bool testmode) {
        // Spells fall through blocks and balls, balls pass through each other, and laser beams
        // ignore balls and spells.
        Physics.IgnoreLayerCollision (SpellLayer, BlockLayer);
        Physics.IgnoreLayerCollision (SpellLayer, BallLayer);
        Physics.IgnoreLayerCollision (BallLayer, BallLayer);
        Physics.IgnoreLayerCollision (LaserLayer, BallLayer);
        Physics.IgnoreLayerCollision (LaserLayer, SpellLayer);

        var constructor = Obj ("GameConstructor", null).AddComponent<GameConstructor> ();
        constructor.godmode = godmode;
        constructor.testmode = testmode;
        // Four named background sprites and three named music clips.
        constructor.backgrounds = Enumerable.Range (0, 4).Select (i => new Sprite { name = "background" + i }).ToArray ();
        constructor.musicMain = Enumerable.Range (1, 3).Select (i => Clip ("music" + i)).ToArray ();

        var cam = Obj ("Main Camera", null);
        cam.tag = "MainCamera";
        // Placed 10 units in front of the z = 0 plane; orthographic size 10 shows 20 units of
        // height, and the MainCamera tag makes it Camera.main for Host.
        cam.transform.position = new Vector3 (0, 0, -10);
        cam.AddComponent<Camera> ().orthographicSize = 10;
        cam.AddComponent<CollidersOnCamera> ().bouncePhysicMaterial = new PhysicMaterial ();

        var events = Obj ("EventSystem", null, typeof (EventSystem), typeof (DragThresholdUtil));

        // Managers.
        var gameplay = Obj ("GameplayManager", null).AddComponent<GameplayManager> ();
        var field = Obj ("Gamefield", null).AddComponent<Gamefield> ();
        gameplay.gameField = field;
        field.balls = new System.Collections.Generic.List<Ball> (); // a serialized list starts empty
        field.FireRate = 4;
        var hud = Obj ("HudManager", null).AddComponent<HudManager> ();
        var levels = Obj ("LevelManager", null).AddComponent<LevelManager> ();
        var spells = Obj ("SpellManager", null).AddComponent<SpellManager> ();
        var sound = Obj ("SoundManager", null).AddComponent<SoundManager> ();
        var music = Obj ("MusicManager", null).AddComponent<MusicManager> ();
        var language = Obj ("LocalizationManager", null).AddComponent<LocalizationManager> ();
        var background = Obj ("BackgroundManager", null).AddComponent<BackgroundManager> ();
        var particles = Obj ("ParticleBlockManager", null).AddComponent<ParticleBlockManager> ();
        var balls = Obj ("BallsPool", null).AddComponent<BallsPool> ();
        var lasers = Obj ("LasetProjectilePool", null).AddComponent<LasetProjectilePool> ();
        var rateUs = Obj ("RateUsManager", null).AddComponent<RateUsManager> ();
        var google = Obj ("GoogleManager", null).AddComponent<GoogleManager> ();
        Obj ("CheatcodeManager", null).AddComponent<CheatcodeManager> ();
        var testing = Obj ("TestingUIScript", null).AddComponent<TestingUIScript> ();

        // Gives every public AudioClip field of SoundManager a clip named after the field, so new
        // sound fields need no line here.
        foreach (var f in typeof (SoundManager).GetFields ().Where (f => f.FieldType == typeof (AudioClip)))
            f.SetValue (sound, Clip (f.Name));

        // Prefabs.
        var ballPrefab = Prefab (Ball (null, Vector3.zero));
        field.ballPrefab = ballPrefab;
        field.linePrefab = Prefab (Obj ("AimLine", null, typeof (LineRenderer)));
        balls.prefabs = new[] { ballPrefab };
        balls.amountPooledObj = 10;
        balls.parentPool = Obj ("Balls", null);
        var laser = Obj ("Laser", null);
        laser.layer = LaserLayer;
        // The beam is a kinematic trigger, so Block hears it in OnTriggerEnter by its LaserBeam
        // component.
        laser.AddComponent<Rigidbody> ().isKinematic = true;
        var beam = laser.AddComponent<BoxCollider> ();
        beam.isTrigger = true;
        beam.size = new Vector3 (0.2f, 0.6f, 1);
        laser.AddComponent<LaserBeam> ();
        lasers.prefabs = new[] { Prefab (laser) };
        lasers.amountPooledObj = 10;
        lasers.parentPool = Obj ("Lasers", null);
        particles.parent = Obj ("Particles", null).transform;
        particles.particleBlockDestroy = Prefab (Obj ("BlockDestroy", null, typeof (ParticleSystem))).GetComponent<ParticleSystem> ();
        particles.particleChainDestroy = Prefab (Obj ("ChainDestroy", null, typeof (ParticleSystem))).GetComponent<ParticleSystem> ();
        particles.particleShieldDestroy = Prefab (Obj ("ShieldDestroy", null, typeof (ParticleSystem))).GetComponent<ParticleSystem> ();
        particles.particleMetalCollision = Prefab (Obj ("MetalCollision", null, typeof (ParticleSystem))).GetComponent<ParticleSystem> ();
        spells.parent = field.transform;
        // One spell prefab per SpellType value; Death, DecrSize and SpeedUp are marked bad and
        // every other type good.
        spells.spells = Enum.GetValues (typeof (SpellType)).Cast<SpellType> ().Select (type => {
            var g = Obj ("Spell" + type, null);
            g.tag = "Spell";
            g.layer = SpellLayer;
            g.AddComponent<Rigidbody> ();
            g.AddComponent<BoxCollider> ().size = new Vector3 (1, 0.5f, 1);
            var s = g.AddComponent<Spell> ();
            s.spellType = type;
            s.isGoodSpell = type != SpellType.Death && type != SpellType.DecrSize && type != SpellType.SpeedUp;
            Prefab (g);
            return s;
        }).ToArray ();
        // Levels 1 to 4 take their shapes from LevelShapes in order.
        levels.levelData = Enumerable.Range (0, LevelShapes.Length).Select (i => Level (i + 1, LevelShapes[i][0], LevelShapes[i][1])).ToArray ();
        // Challenge plays the same levels narrowest first: widths 8, 10, 12, 6 become 6, 8, 10,
        // 12, that is levels 4, 1, 2, 3.
        levels.challengeLevelData = levels.levelData.OrderBy (l => l.widthLevel).ToArray ();

        // Canvas and windows.
        var canvas = UI ("Canvas", null).AddComponent<Canvas> ().transform;
        background.backgroundImage = UI ("Background", canvas).AddComponent<Image> ();
        // p is reused: each Window call overwrites it with that window's panel, and the buttons
        // that follow go into it.
        Transform p;
        hud.mainMenuPanel = Window<MenuWindow> (canvas, "MainMenu", out p);
        // The type changes before the state, as the order of the scene's components had it.
        foreach (var mode in new[] { GameType.Classic, GameType.Challenge }) {
            var b = Button (p, mode.ToString (), mode.ToString ()).gameObject;
            b.AddComponent<GameTypeChanger> ()._target = mode;
            // Classic leads to level selection, Challenge straight to the target window.
            b.AddComponent<GameStateChanger> ()._target = mode == GameType.Classic ? GameState.SelectLevel : GameState.ShowTarget;
        }
        Button (p, "Leaderboard", "Leaderboard", google.OpenLeaderBoard);
        var rateMenu = Button (p, "RateUs", "Rate us", rateUs.RateUsAction);
        Button (p, "English", "English", () => language.ChangeLang ("en"));
        Button (p, "Russian", "Русский", () => language.ChangeLang ("ru"));
        // Both toggle arrays have a second slot, filled with the pause window's toggles before the
        // arrays go to the music and sound managers.
        var musicToggles = new[] { Toggle<Music_SFXToggle> (p, "Music"), null };
        var soundToggles = new[] { Toggle<Sound_SFXToggle> (p, "Sound"), null };

        hud.selectLevelPanel = Window<SelectLevelWindow> (canvas, "SelectLevel", out p);
        levels.selectLevelContainer = UI ("Levels", p).GetComponent<RectTransform> ();
        StateButton (p, "Play", GameState.ShowTarget);
        StateButton (p, "Menu", GameState.MainMenu);
        // The level item template has no parent; its Button makes it a Selectable, which Host's
        // screen keeps out of the buttons list.
        var item = UI ("LevelItem", null);
        item.AddComponent<Button> ();
        var levelItem = item.AddComponent<LevelItemPrefab> ();
        levelItem.levelTexts = new[] { Label (item.transform, "Number", "") };
        levelItem.unlockPart = UI ("Open", item.transform);
        levelItem.lockPart = UI ("Locked", item.transform);
        levelItem.activePart = UI ("Selected", item.transform);
        levelItem.passivePart = UI ("NotSelected", item.transform);
        levelItem.starActiveColor = Color.white;
        levelItem.starPassiveColor = new Color (0.3f, 0.3f, 0.3f);
        // Stars start in the passive gray; white, the active color, is what Host counts as a won
        // star.
        levelItem.stars = Stars (item.transform, levelItem.starPassiveColor);
        levels.levelItemPrefab = Prefab (item);

        hud.targetPane = Window<TargetWindow> (canvas, "Target", out p);
        hud.containerTargets = UI ("Targets", p).GetComponent<RectTransform> ();
        // Play runs ChangeStateOnPlay first, then closes the target window.
        Button (p, "Play", "Play", gameplay.ChangeStateOnPlay, hud.targetPane.CloseWindow);
        var target = UI ("TargetItem", null);
        target.AddComponent<TargetItem> ().textTarget = Label (target.transform, "Count", "");
        hud.companyTargetItem = Prefab (target);
        var endless = UI ("ChallengeTarget", null);
        Label (endless.transform, "Text", "∞");
        hud.challengeTargetItem = Prefab (endless);

        hud.inGamePanel = Window<GameWindow> (canvas, "InGame", out p);
        hud.levelNumberText = Label (p, "Level", "");
        hud.scoreText = Label (p, "Score", "");
        hud.imageLives = Enumerable.Range (1, 3).Select (i => UI ("Life" + i, p)).ToArray ();
        foreach (var life in hud.imageLives)
            life.AddComponent<Image> ();
        StateButton (p, "Pause", GameState.Pause);
        var bottom = UI ("BottomPanel", p).GetComponent<RectTransform> ();
        bottom.rect = new Rect (0, 0, 720, 200);
        field.bottomPanel = bottom;
        field.guiCanvas = canvas.GetComponent<Canvas> ();
        var slider = UI ("PaddleSlider", bottom).AddComponent<Slider> ();
        // The paddle slider runs from 0 to 100 and starts at 50, its middle; Host's slide command
        // sets this value.
        slider.maxValue = 100;
        slider.value = 50;
        field.playerHandler = slider.gameObject.AddComponent<PlayerHandlerSlider> ();

        hud.pausePanel = Window<PauseWindow> (canvas, "Pause", out p);
        Button (p, "Resume", "Resume", gameplay.ResumeGame, gameplay.UnpausedGame, hud.pausePanel.CloseWindow);
        Button (p, "Restart", "Restart", gameplay.RestartGame, hud.pausePanel.CloseWindow);
        StateButton (p, "Levels", GameState.SelectLevel);
        musicToggles[1] = Toggle<Music_SFXToggle> (p, "Music");
        soundToggles[1] = Toggle<Sound_SFXToggle> (p, "Sound");
        music.toggleSpriteses = musicToggles;
        sound.toggleSpriteses = soundToggles;

        hud.winGamePanel = Window<WinWindow> (canvas, "Win", out p);
        // Win stars start in the same 0.3 gray, below the 0.99 red that Host treats as lit.
        hud.stars = Stars (p, new Color (0.3f, 0.3f, 0.3f));
        // The window's in-animation turns every star back to unlit; OpenFinishPanel lights the won ones.
        foreach (var star in hud.stars) {
            var unlit = star.gameObject.AddComponent<DOTweenAnimation> ();
            // Sharing the window's in-animation id makes this tween play with the window's
            // opening.
            unlit.id = hud.winGamePanel.idAnimationIN;
            unlit.animationType = DG.Tweening.Core.DOTweenAnimationType.Color;
            // Its end color is the star's starting gray, and zero duration makes the reset
            // immediate.
            unlit.endValueColor = star.color;
            unlit.duration = 0;
            unlit.autoPlay = unlit.autoKill = false;
        }
        Button (p, "Next", "Next", gameplay.NextLevel);
        Button (p, "Restart", "Restart", gameplay.RestartGame, hud.winGamePanel.CloseWindow);
        StateButton (p, "Levels", GameState.SelectLevel);
        var rateWin = Button (p, "RateUs", "Rate us", rateUs.RateUsAction);
        // Both rate buttons, in the menu and the win window, go to RateUsManager.
        rateUs.rateUsButton = new[] { rateMenu, rateWin };

        hud.winGameChallengePanel = Window<WinChallengeWindow> (canvas, "WinChallenge", out p);
        hud.scoreCompleteText = Label (p, "Score", "");
        hud.bestScoreCompleteText = Label (p, "Best", "");
        Button (p, "Restart", "Restart", gameplay.RestartGame, hud.winGameChallengePanel.CloseWindow);
        Button (p, "Leaderboard", "Leaderboard", google.OpenLeaderBoard);
        StateButton (p, "Menu", GameState.MainMenu);

        hud.losePanel = Window<LoseWindow> (canvas, "Lose", out p);
        Button (p, "Restart", "Restart", gameplay.RestartGame, hud.losePanel.CloseWindow);
        StateButton (p, "Levels", GameState.SelectLevel);

        // The testing script gets all eight windows.
        testing.MenuWindow = hud.mainMenuPanel;
        testing.SelectLevelWindow = hud.selectLevelPanel;
        testing.GameWindow = hud.inGamePanel;
        testing.LoseWindow = hud.losePanel;
        testing.WinChallengeWindow = hud.winGameChallengePanel;
        testing.WinWindow = hud.winGamePanel;
        testing.PauseWindow = hud.pausePanel;
        testing.TargetWindow = hud.targetPane;

        // Test mode plays the level placed in the scene.
        if (testmode)
            UnityEngine.Object.Instantiate (levels.levelData[0].gameObject, field.transform, false);
    }
}
