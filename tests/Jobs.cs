/*
 * Drives the game through the host commands click, slide, release, key and wait, then checks the
 * game state, the screen text from S, saved PlayerPrefs values and the lines printed into O. Each
 * Go builds a new host on top of whatever the earlier part of the test saved, so a test can change
 * a setting, relaunch and check that it stuck, as LevelSelect, MusicSoundToggles and Language do.
 * The base class wipes PlayerPrefs and seeds the random generator with 7 before every test, which
 * fixes outcomes such as the first spell dropped. Tests that never call Go build their own
 * GameObjects and call component methods directly.
 */
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// One test a job: the first eighteen played through the host, the last four called as the scene or editor calls them.
public class Jobs : G {
    [Fact]
    public void Launch() {
        // Saved before the launch so the launch must read it back: index 2 becomes background2
        // below. The ru override replaces the en set by the base constructor, and Dispose restores
        // the original.
        PlayerPrefs.SetInt("lastUsedBackground", 2);
        System.Environment.SetEnvironmentVariable("LANGUAGE", "ru");
        Go(false);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Contains("log: !Google play api auth success", O);
        Assert.Equal("Ур", LanguageManager.Instance.GetTextValue("Lvl"));
        // O keeps every printed line in order, so O[0] being a music line means music is the first
        // output of the launch.
        Assert.Matches("^sound: music[123]$", O[0]);
        Assert.Contains("Music on, Sound on", S);
        // The base constructor cleared PlayerPrefs, so this first launch counts 1.
        Assert.Equal(1, PlayerPrefs.GetInt("countStartingApp"));
        Assert.Equal("background2", Singleton<BackgroundManager>.Instance.backgroundImage.sprite.name);
        Assert.Equal(20, EventSystem.current.pixelDragThreshold);
        // The four walls are box colliders under the camera; the left one sits 2 units past the
        // view's left edge and the top one 2 units above the top edge, which Vector3.up reaches as
        // viewport point (0, 1).
        var walls = Camera.main.GetComponentsInChildren<BoxCollider>();
        Assert.Equal(4, walls.Length);
        Assert.Equal(Edge(0) - 2, walls.Single(w => w.name == "LeftCollider").transform.position.x, 3);
        Assert.Equal(Camera.main.ViewportToWorldPoint(Vector3.up).y + 2, walls.Single(w => w.name == "TopCollider").transform.position.y, 3);
        Assert.NotNull(Camera.main.GetComponentInChildren<DeathZoneTrigger>());
        Assert.Equal(GameState.MainMenu, GM.gameState);
        Assert.StartsWith("[MainMenu]", S.Split('\n')[1]);
        Assert.True(Heard("openMainMenuClip"));
    }

    [Fact]
    public void TestMode() {
        // The second Host argument starts straight at the target screen of a level with 8 blocks,
        // with no main menu.
        H = new Host(false, true);
        Assert.Equal(GameState.ShowTarget, GM.gameState);
        Assert.DoesNotContain("[MainMenu]", S);
        Assert.Contains("[Target] 8", S);
        Assert.Equal(8, F.allBlockOnField.Length);
    }

    [Fact]
    public void ModeAndScreens() {
        Go(false, "click Challenge");
        Assert.Equal((GameType.Challenge, GameState.ShowTarget), (GM.gameType, GM.gameState));
        Do("click Play", "click Pause");
        Assert.Equal(GameState.Pause, GM.gameState);
        // In Challenge, Levels from the pause screen goes to the main menu, while in Classic below
        // the mode button opens level select.
        Do("click Levels");
        Assert.Equal((GameType.Challenge, GameState.MainMenu), (GM.gameType, GM.gameState));
        Do("click Classic");
        Assert.Equal((GameType.Classic, GameState.SelectLevel), (GM.gameType, GM.gameState));
        Do("click Menu");
        Assert.Equal(GameState.MainMenu, GM.gameState);
    }

    [Fact]
    public void LevelSelect() {
        Go(false, "click Classic");
        Assert.True(Heard("openSelectLevelClip"));
        Assert.Contains("[SelectLevel] 1 selected  2 locked  3 locked  4 locked  |", S);
        // Level 2 is locked in fresh prefs, so clicking it gives no click sound.
        Do("click 2");
        Assert.False(Heard("clickMenuClip"));
        // levelInfo_1 = 0 marks the second level unlocked and the relaunch keeps it; selectedLevel
        // is zero-based, so button 2 stores 1.
        PlayerPrefs.SetInt("levelInfo_1", 0);
        Go(false, "click Classic", "click 2");
        Assert.True(Heard("clickMenuClip"));
        Assert.Contains("1  2 selected  3 locked", S);
        Assert.Equal(1, PlayerPrefs.GetInt("selectedLevel"));
        Do("click Play", "click Play", "click Pause", "click Levels");
        // Leaving a level through pause and Levels clears every child of the gamefield.
        Assert.Equal(0, F.transform.childCount);
        Go(true, "click Classic");
        Assert.DoesNotContain("locked", S);
    }

    [Fact]
    public void StartLevel() {
        Go(true, "click Classic", "click 4", "click Play", "wait 2");
        Assert.Contains("ad: video played", O);
        // O[0] is the launch's first music line and "sound: music" is 12 characters long, so
        // O[0][12] is the track digit; the level must play the next track in a cycle of three,
        // e.g. music3 gives (3 % 3) + 1 = 1.
        Assert.True(Heard("music" + ((O[0][12] - '0') % 3 + 1)));
        Assert.Equal(6, F.allBlockOnField.Length);
        // Level 4 has 6 blocks and the camera is fitted to width 6: Fit(6) = 8 / 0.5625 / 2 ≈
        // 7.111.
        Assert.Equal(Fit(6), Camera.main.orthographicSize, 3);
        Assert.Contains("[Target] 5", S);
        Assert.Contains("Lvl 4", S);
        Assert.Equal("background3", Singleton<BackgroundManager>.Instance.backgroundImage.sprite.name);
        Assert.Equal(3, PlayerPrefs.GetInt("lastUsedBackground"));
        Do("click Play");
        Assert.Equal(GameState.Play, GM.gameState);
        Assert.DoesNotContain("[Target]", S);
    }

    [Fact]
    public void AimLaunchPaddle() {
        Go(false, "click Classic", "click Play", "click Play");
        float px = P.transform.position.x;
        // While the ball is held, slide aims rather than moves: at 20 the aim line is 3 long and
        // points up and to the left, and the paddle stays put.
        Do("slide 20");
        var line = Object.FindObjectOfType<LineRenderer>();
        Vector3 a = line.GetPosition(0), b = line.GetPosition(1);
        Assert.Equal(3, (b - a).magnitude, 3);
        Assert.True(b.x < a.x && b.y > a.y);
        Assert.Equal(px, P.transform.position.x);
        // Releasing launches the ball along the aim line's direction and hides the line.
        Do("release");
        var ball = F.balls.Single();
        Assert.True(ball.ballInPlay);
        Assert.Equal((b - a).normalized.x, ball.GetComponent<Rigidbody>().velocity.normalized.x, 3);
        Assert.False(line.gameObject.activeSelf);
        // Once the ball is in play, slide moves the paddle: 0 puts its x at the left edge and 100
        // at 3 units inside the right edge, the two ends of the limitX range that G.Play maps
        // slide values onto.
        Do("slide 0");
        Assert.Equal(Edge(0), P.transform.position.x, 3);
        Do("slide 100");
        Assert.Equal(Edge(1) - 3, P.transform.position.x, 3);
    }

    [Fact]
    public void BreakBlocks() {
        Go(true, "click Classic", "click 2", "click Play", "click Play");
        // Level 2 scores out of 9; the metal block is hit with its own sound but stays active, and
        // the ball stays inside the view horizontally.
        Play(() => F.GetScore() > 0);
        Assert.True(Heard("blockDestroy"));
        Assert.True(Singleton<ParticleBlockManager>.Instance.parent.childCount > 0);
        Play(() => Heard("blockMetal"));
        Assert.Equal(F.GetScore() + "/9", Singleton<HudManager>.Instance.scoreText.text);
        Assert.True(Heard("ballCollisionPlayer"));
        Assert.True(F.allBlockOnField.OfType<BlockMetal>().Single().gameObject.activeSelf);
        Assert.InRange(F.balls[0].transform.position.x, Edge(0), Edge(1));
    }

    [Fact]
    public void ClassicWin() {
        Go(false, "click Classic", "click Play", "click Play");
        // The extra balls make the win's fade checked on each of them, and later on the pooled
        // balls that are reused.
        Singleton<SpellManager>.Instance.OnActivate(SpellType.TrippleBall);
        Play(() => GM.gameState == GameState.Win);
        // Lives left at the win become the saved stars, e.g. 3 lives give "***"; levelInfo_1 is
        // read with a fallback of 1, so reading 0 proves level 2 was unlocked.
        int lives = F.GetCountLives();
        Do("wait 2");
        Assert.All(F.balls, b => Assert.Equal(0, b.ballSprites[0].color.a));
        Assert.Equal(0, SingletonPrefab<MusicManager>.Instance.currentAudoSourceMusic.volume);
        Assert.Equal(lives, PlayerPrefs.GetInt("starsInfoLevel_0"));
        Assert.Equal(0, PlayerPrefs.GetInt("levelInfo_1", 1));
        Assert.Contains("[Win] stars " + new string('*', lives) + " |", S);
        Assert.True(Heard("winClip"));
        Do("click Next");
        Assert.Equal(GameState.ShowTarget, GM.gameState);
        Assert.Contains("Lvl 2", S);
        // Pooled balls faded on the win come back looking as they did.
        Do("click Play", "release");
        Singleton<SpellManager>.Instance.OnActivate(SpellType.TrippleBall);
        var pooled = Singleton<BallsPool>.Instance.pooledObjects.Select(o => o.GetComponent<Ball>());
        Assert.All(pooled.Concat(F.balls), b => Assert.True(b.ballSprites[0].color.a == 1 && b.particles[0].gameObject.activeSelf));
    }

    [Fact]
    public void Lives() {
        Go(false, "click Classic", "click Play", "click Play");
        // With catchIt false the paddle slides to the side away from the ball, so the ball is
        // lost.
        Play(() => F.GetCountLives() == 2, false);
        // After one loss the third HUD life is hidden, the ball is held again with its aim line
        // drawn, and the paddle is back 1.5 left of the view's centre.
        Assert.Equal(new[] { true, true, false }, Singleton<HudManager>.Instance.imageLives.Select(i => i.activeSelf));
        Assert.True(Heard("ballLoseClip"));
        Assert.False(F.balls.Single().ballInPlay);
        Assert.True(F.IsLineDraw());
        Assert.Equal(Edge(0.5f) - 1.5f, P.transform.position.x, 3);
        Play(() => GM.gameState == GameState.Lose, false);
        Do("wait 2");
        Assert.Contains("[Lose]", S);
        Assert.True(Heard("loseClip"));
    }

    [Fact]
    public void Challenge() {
        Go(false, "click Challenge");
        Assert.Contains("Wave 1", S);
        Assert.Equal(6, F.allBlockOnField.Length);
        Assert.Equal(Fit(6), Camera.main.orthographicSize, 3);
        Do("click Play");
        // Wave 1 ends at a score of 5 with its one metal block still active; within 3 s it is
        // deactivated and wave 2 brings 8 blocks and a camera refitted with Fit(8) = 10 / 0.5625 /
        // 2 ≈ 8.889.
        Play(() => F.GetScore() == 5);
        var metal = F.allBlockOnField.OfType<BlockMetal>().Single();
        Do("wait 3");
        Assert.False(metal.gameObject.activeSelf);
        Assert.Contains("Wave 2", S);
        Assert.Equal(8, F.allBlockOnField.Length);
        Assert.Equal(Fit(8), Camera.main.orthographicSize, 3);
        // Letting the ball go ends this challenge in the Win state; the final score becomes the
        // saved best and is shown on the WinChallenge screen.
        Play(() => GM.gameState == GameState.Win, false);
        int score = F.GetScore();
        Do("wait 2");
        Assert.Equal(score, PlayerPrefs.GetInt("bestScoreChallenge"));
        Assert.Contains("[WinChallenge] " + score + " Best: " + score + " |", S);
    }

    [Fact]
    public void Spells() {
        Go(false, "click Classic", "click Play", "click Play");
        Spell s = null;
        // The x function steers the paddle under the first falling spell and keeps it in s; after
        // the catch s compares equal to null because the spell was destroyed.
        Play(() => Heard("goodSpell") || Heard("badSpell"), true, () => (s = Object.FindObjectsOfType<Spell>().FirstOrDefault())?.transform.position.x);
        Assert.Equal((SpellType.SpeedDown, true, true), (s.spellType, Heard("goodSpell"), s == null)); // the seed's first drop, caught
        Do("wait 0.1");
        // Catching SpeedDown leaves the ball at speed 12 after 0.1 s.
        Assert.Equal(12, F.balls[0].GetComponent<Rigidbody>().velocity.magnitude, 3);
        Play(() => Object.FindObjectsOfType<Spell>().Any());
        int caught = O.Count(l => l.Contains("Spell"));
        // The next spell is dodged, and a missed spell adds no printed line mentioning Spell.
        Play(() => !Object.FindObjectsOfType<Spell>().Any(), false, () => Object.FindObjectsOfType<Spell>().FirstOrDefault()?.transform.position.x);
        Assert.Equal(caught, O.Count(l => l.Contains("Spell")));
    }

    [Fact]
    public void Pause() {
        Go(false, "click Classic", "click Play", "click Play", "release", "wait 0.3", "click Pause");
        Assert.Equal(GameState.Pause, GM.gameState);
        Assert.Contains("[Pause]", S);
        var pos = F.balls[0].transform.position;
        // Paused, a full second of waiting does not move the ball.
        Do("wait 1");
        Assert.Equal(pos, F.balls[0].transform.position);
        Do("click Resume");
        Assert.Equal((GameState.Play, 1f), (GM.gameState, Time.timeScale));
        Assert.DoesNotContain("[Pause]", S);
        Assert.Contains("[InGame]", S);
        // Restart from pause returns to Play at normal time scale, with the score back to 0 of 8
        // and the ball held.
        Do("wait 0.3", "click Pause", "click Restart", "wait 0.1");
        Assert.Equal((GameState.Play, 1f), (GM.gameState, Time.timeScale));
        Assert.Equal("0/8", Singleton<HudManager>.Instance.scoreText.text);
        Assert.False(F.balls.Single().ballInPlay);
        Assert.DoesNotContain("[Pause]", S);
    }

    [Fact]
    public void MusicSoundToggles() {
        // The Sound toggle's own click is already muted while the Music click before it still
        // sounded; both switches save 0.
        Go(false, "click Music", "click Sound");
        Assert.Equal("sound: clickMenuClip", O[O.Count - 2]);
        Assert.Equal("sound: clickMenuClip (muted)", O.Last());
        Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_ON", 1) + PlayerPrefs.GetInt("SOUND_ON", 1));
        Assert.All(SingletonPrefab<MusicManager>.Instance.toggleSpriteses.Concat<Component>(SingletonPrefab<SoundManager>.Instance.toggleSpriteses),
                   t => Assert.False(t.GetComponent<Toggle>().isOn));
        // Key 7 opens the Pause window, as the Windows test shows; after the relaunch it reports
        // both off and the music and listener volumes start at 0.
        Go(false, "key 7");
        Assert.Contains("Music off, Sound off", S);
        Assert.Equal(0, SingletonPrefab<MusicManager>.Instance.currentAudoSourceMusic.volume);
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void Language() {
        // Choosing Russian changes the in-game level label and the HUD font, and the choice
        // survives a relaunch.
        Go(false, "click Russian", "click Classic", "click Play");
        Assert.Contains("[InGame] Ур 1", S);
        Assert.Equal("PTSans", Singleton<HudManager>.Instance.levelNumberText.font.name);
        Go(false);
        Assert.Equal("Ур", LanguageManager.Instance.GetTextValue("Lvl"));
    }

    [Fact]
    public void Leaderboard() {
        Go(false, "click Challenge", "click Play");
        Play(() => F.GetScore() > 0);
        int score = F.GetScore();
        // Key 6 opens the WinChallenge window; its Leaderboard button reports the current score
        // and returns to the main menu.
        Do("key 6", "click Leaderboard");
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: you " + score, O);
        Assert.Equal(GameState.MainMenu, GM.gameState);
        Assert.StartsWith("[MainMenu]", S.Split('\n')[1]);
    }

    [Fact]
    public void RateUs() {
        // With a launch count of 3 saved, the RateUs button prints a click sound followed by
        // opening the store page.
        PlayerPrefs.SetInt("countStartingApp", 3);
        Go(false, "click RateUs");
        Assert.Equal(new[] { "sound: clickMenuClip", "open url: http://play.google.com/store/apps/details?id=com.example.arcade" }, O.Skip(O.Count - 2));
    }

    [Fact]
    public void CheatKeys() {
        // Without god mode the cheat keys W, L and H change nothing; with it H turns on the gun
        // and fires, W wins and L loses.
        Go(false, "click Classic", "click Play", "click Play", "key W", "key L", "key H");
        Assert.Equal(GameState.Play, GM.gameState);
        Assert.False(P.gun1.gameObject.activeSelf);
        Go(true, "click Classic", "click Play", "click Play", "key H", "wait 0.3");
        Assert.True(P.gun1.gameObject.activeSelf);
        Assert.True(Heard("laserShotClip"));
        Do("key W");
        Assert.Equal(GameState.Win, GM.gameState);
        Go(true, "click Classic", "click Play", "click Play", "key L");
        Assert.Equal(GameState.Lose, GM.gameState);
    }

    [Fact]
    public void Windows() {
        Go(false);
        var names = new[] { "MainMenu", "InGame", "SelectLevel", "Lose", "Win", "WinChallenge", "Pause", "Target" };
        // Key k opens window names[k - 1]; its panel starts partway below its rest position,
        // reaches y = 0 within 0.4 s, and is then the only active window.
        for (int k = 1; k <= 8; k++) {
            Do("key " + k);
            var panel = Object.FindObjectsOfType<WindowPopup>().Single(w => w.name == names[k - 1]).animatedObj[0].transform;
            Assert.InRange(panel.localPosition.y, -1279, -1);
            Do("wait 0.4");
            Assert.Equal(0, panel.localPosition.y, 3);
            Assert.Equal(names[k - 1], Object.FindObjectsOfType<WindowPopup>().Single().name);
        }
        // A window that stays active when closed slides in again when reopened.
        var target = Object.FindObjectsOfType<WindowPopup>().Single();
        var targetPanel = target.animatedObj[0];
        // Dropping the listeners on the OUT animation's completion keeps the Target window active
        // after key 1 closes it; reopening with key 8 must still slide the panel back to 0.
        targetPanel.GetComponents<DG.Tweening.DOTweenAnimation>().Single(a => a.id == target.idAnimationOUT).onComplete.RemoveAllListeners();
        Do("key 1", "wait 0.4");
        Assert.True(target.gameObject.activeSelf);
        Do("key 8", "wait 0.4");
        Assert.Equal(0, targetPanel.transform.localPosition.y, 3);
    }

    [Fact]
    public void MeshEffects() {
        var img = UI("Image", "").AddComponent<Image>();
        img.gameObject.AddComponent<UnityEngine.UI.Gradient>();
        // The Gradient over the 6-vertex image gives green 0 to vertices at y = 0 and 255 to the
        // rest.
        img.Rebuild(CanvasUpdate.PreRender);
        Assert.Equal(6, img.vertices.Count);
        Assert.All(img.vertices, v => Assert.Equal(v.position.y == 0 ? 0 : 255, v.color.g));
        var text = UI("Text", "Hi").GetComponent<Text>();
        text.color = new Color(1, 1, 1, 0.5f);
        text.resizeTextForBestFit = true;
        text.gameObject.AddComponent<NicerOutline>();
        text.Rebuild(CanvasUpdate.PreRender);
        var v = text.vertices;
        Assert.Equal(54, v.Count);
        float d = 20f / 39; // best fit used size 20 of at most 40
        // Outline vertices are text vertices moved by d, the outline distance scaled to the
        // best-fit size: v[0] lies d right of and d below v[48], and v[19] lies d left of v[49].
        Assert.Equal(v[48].position.x + d, v[0].position.x, 3);
        Assert.Equal(v[48].position.y - d, v[0].position.y, 3);
        Assert.Equal(v[49].position.x - d, v[19].position.x, 3);
        Assert.Equal(128 * v[48].color.a / 255, v[0].color.a); // shadow alpha 0.5 times the text's
        // A Gradient on empty text, and a NonDrawingGraphic, both produce no vertices.
        var empty = UI("Empty", "").AddComponent<Text>();
        empty.gameObject.AddComponent<UnityEngine.UI.Gradient>();
        empty.Rebuild(CanvasUpdate.PreRender);
        Assert.Empty(empty.vertices);
        var none = UI("None", "").AddComponent<NonDrawingGraphic>();
        none.Rebuild(CanvasUpdate.PreRender);
        Assert.Empty(none.vertices);
    }

    /// <summary>
    /// Makes a 100 by 20 UI object and adds a Text only when text is not empty, so callers passing
    /// an empty string add their own graphic.
    /// </summary>
    static GameObject UI(string name, string text) {
        var g = new GameObject(name, typeof(RectTransform));
        ((RectTransform)g.transform).rect = new Rect(0, 0, 100, 20);
        if (text != "")
            g.AddComponent<Text>().text = text;
        return g;
    }

    [Fact]
    public void WinParticles() {
        var g = new GameObject("WinParticles");
        var w = g.AddComponent<WinParticleSystem>();
        w.particleSyStem = g.AddComponent<ParticleSystem>();
        (w.audioClip = g.AddComponent<AudioSource>()).clip = new AudioClip { name = "fireworks" };
        g.SetActive(false);
        // Show on an inactive object activates it, plays the particles and loops the clip at
        // volume 1; Hide stops both, sets the volume to 0 and deactivates it.
        w.Show();
        Assert.True(g.activeSelf && w.particleSyStem.isPlaying && w.audioClip.isPlaying && w.audioClip.loop);
        Assert.Equal(1, w.audioClip.volume);
        Assert.Contains("sound: fireworks", O);
        w.Hide();
        Assert.False(g.activeSelf || w.particleSyStem.isPlaying || w.audioClip.isPlaying);
        Assert.Equal(0, w.audioClip.volume);
    }

    [Fact]
    public void LevelTools() {
        Go(false);
        var lm = Singleton<LevelManager>.Instance;
        // Renaming the first level Level10 and reversing the array checks that DoSortFrames, a
        // private method reached by reflection, orders by the number in the name: an ordinal
        // string sort would put Level10 before Level2.
        lm.levelData[0].name = "Level10";
        lm.levelData = lm.levelData.Reverse().ToArray();
        typeof(LevelManager).GetMethod("DoSortFrames", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(lm, null);
        Assert.Equal(new[] { "Level2", "Level3", "Level4", "Level10" }, lm.levelData.Select(l => l.name));
        // An orthographic camera's visible width is 2 × orthographicSize × aspect; SetCameraWidth
        // on the third sorted level makes it 6.
        lm.levelData[2].SetCameraWidth();
        Assert.Equal(6, 2 * Camera.main.orthographicSize * Camera.main.aspect, 3);
    }

    [Fact]
    public void Pools() {
        Go(false);
        // dynamic lets one loop read pooledObjects, parentPool and GetPooledObject from two pool
        // types that share these member names.
        foreach (dynamic pool in new object[] { Singleton<BallsPool>.Instance, Singleton<LasetProjectilePool>.Instance }) {
            System.Collections.Generic.List<GameObject> list = pool.pooledObjects;
            Transform parent = pool.parentPool.transform;
            // Each pool starts with 10 inactive objects under its parent; GetPooledObject returns
            // the first inactive one, here list[1] once list[0] is active.
            Assert.Equal(10, list.Count);
            Assert.All(list, o => Assert.False(o.activeSelf || o.transform.parent != parent));
            list[0].SetActive(true);
            Assert.Same(list[1], pool.GetPooledObject());
            // With every object active the pool grows: the new inactive object is appended as
            // list[10] under the same parent.
            list.ForEach(o => o.SetActive(true));
            GameObject grown = pool.GetPooledObject();
            Assert.Equal(11, list.Count);
            Assert.Same(list[10], grown);
            Assert.False(grown.activeSelf);
            Assert.Same(parent, grown.transform.parent);
        }
    }
}
