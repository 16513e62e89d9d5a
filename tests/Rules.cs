/*
 * Each test starts a session with Go, passing a flag and scripted step strings, drives it further
 * with Do, and then checks the results through the base class members, singleton managers,
 * PlayerPrefs and objects in the scene. Several tests write PlayerPrefs or an environment variable
 * before calling Go, because those values must be in place before it runs. Float results are
 * compared to three decimal places.
 */
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules the jobs rest on, related cases grouped.
public class Rules : G {
    [Fact]
    public void StateActionsRunOnlyOnAChange() {
        Go(false);
        GM.ChangeState(GameState.MainMenu);
        // Assert.Single with a value passes only when exactly one element of O equals it, so a
        // second clip from entering MainMenu again would fail here.
        Assert.Single(O, "sound: openMainMenuClip");
        Do("click Classic", "click Play");
        var paddle = P;
        GM.ChangeState(GameState.ShowTarget);
        Assert.Single(O, "ad: video played");
        // ShowTarget must leave the same object in P, so the state change may not rebuild it.
        Assert.Same(paddle, P);
    }

    [Fact]
    public void ChallengeTurnsLevelSelectToMenuForThatClickOnly() {
        // After Challenge, the Levels click from pause ends in MainMenu, but after Classic the
        // same clicks end in SelectLevel, so the redirect does not outlast that one click.
        Go(false, "click Challenge", "click Play", "click Pause", "click Levels");
        Assert.Equal(GameState.MainMenu, GM.gameState);
        Do("click Classic", "click Play", "click Play", "click Pause", "click Levels");
        Assert.Equal(GameState.SelectLevel, GM.gameState);
    }

    [Fact]
    public void StarsKeptIfNotLowerAndShownOnTheLevelList() {
        Go(false, "click Classic", "click Play", "click Play");
        GM.ChangeState(GameState.Win);
        Do("wait 2");
        Assert.Contains("[Win] stars *** |", S);
        Do("click Levels");
        Assert.Contains("1 selected *** 2  3 locked  4 locked", S);
        // The replay loses two lives before winning and earns one star; the stored three stay
        // because one is lower.
        Do("click Play", "click Play");
        F.ClaimLife();
        F.ClaimLife();
        GM.ChangeState(GameState.Win);
        Do("wait 2");
        Assert.Contains("[Win] stars * |", S);
        Assert.Equal(3, PlayerPrefs.GetInt("starsInfoLevel_0"));
        Do("click Levels");
        Assert.Contains("1 selected *** 2  3 locked", S);
    }

    [Fact]
    public void LevelIndicesClampAndWavesWrap() {
        Go(false);
        var lm = Singleton<LevelManager>.Instance;
        // Out-of-range indices land on entries 0 and 3: -1 maps to the first and 4 to the fourth.
        Assert.Same(lm.levelData[0].gameObject, lm.GetLevelPrefab(-1));
        Assert.Same(lm.levelData[3].gameObject, lm.GetLevelPrefab(4));
        Assert.Same(lm.challengeLevelData[3].blockPrefab, lm.GetBlocksChallenge(4));
        // With selectedLevel already 3, neither call moves past it: selectedLevel stays 3 and no
        // levelInfo_4 key is written.
        PlayerPrefs.SetInt("selectedLevel", 3);
        lm.SetNextLevel();
        lm.UnlockNextLevel();
        Assert.Equal(3, PlayerPrefs.GetInt("selectedLevel"));
        // The default of 1 would show through if the key were missing, so reading 0 means
        // levelInfo_3 is stored as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("levelInfo_3", 1));
        Assert.False(PlayerPrefs.HasKey("levelInfo_4"));
        Do("click Challenge", "click Play");
        // Four rounds of Space and a five-second wait take the count from wave 1 to wave 5.
        for (int i = 0; i < 4; i++)
            Do("key Space", "wait 5");
        Assert.Contains("Wave 5", S);
        // Wave 5 has six active blocks, fewer than the 8 and 10 that waves 2 and 3 show in the
        // next test, and the camera size must match Fit(6).
        Assert.Equal(6, F.allBlockOnField.Count(b => b.gameObject.activeSelf));
        Assert.Equal(Fit(6), Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void EachWaveComesOnceEvenWhenABallIsLost() {
        // Two Space presses 0.1 s apart still yield only Wave 2.
        Go(false, "click Challenge", "click Play", "key Space", "wait 0.1", "key Space", "wait 3");
        Assert.Contains("Wave 2", S);
        Assert.Equal(8, F.allBlockOnField.Length);
        // The held ball has ridden down with the paddle as the camera zoomed out: it flies along
        // the aim line.
        Do("slide 20");
        var line = Object.FindObjectOfType<LineRenderer>();
        Vector3 a = line.GetPosition(0), b = line.GetPosition(1);
        Do("release");
        // Only directions are compared, so the launch speed does not matter.
        Assert.Equal((b - a).normalized, F.balls[0].GetComponent<Rigidbody>().velocity.normalized);
        // Play runs until the ball's y drops below P's y.
        Play(() => F.balls[0].transform.position.y < P.transform.position.y, false);
        Do("key Space", "wait 3");
        // Losing the only ball costs one life, and the next Space brings wave 3, not a repeat of
        // wave 2.
        Assert.Equal(2, F.GetCountLives());
        Assert.Contains("Wave 3", S);
        Assert.Equal(10, F.allBlockOnField.Count(k => k.gameObject.activeSelf));
    }

    [Fact]
    public void AimBelowTheBallIsMirroredUp() {
        Go(false, "click Classic", "click Play", "click Play");
        // s is 3 units long at 45 degrees, about (2.121, 2.121), so every expected end lies 3
        // units from the ball.
        Vector3 a = F.balls[0].transform.position, s = new Vector3(3 * Mathf.Sqrt(0.5f), 3 * Mathf.Sqrt(0.5f));
        var line = Object.FindObjectOfType<LineRenderer>();
        // A pointer below the ball keeps its x side, has its y flipped upward and is scaled to
        // length 3; straight down gives (0, 3).
        foreach (var (pointer, end) in new[] { (new Vector3(1, -1), s), (new Vector3(-1, -1), new Vector3(-s.x, s.y)), (Vector3.down, new Vector3(0, 3)) }) {
            F.DrawLine(a + pointer);
            Assert.Equal(a + end, line.GetPosition(1));
        }
        F.DrawLine(a + new Vector3(-1, -1));
        Do("release");
        // Releasing after a down-left aim must launch the ball up-left along the mirrored line.
        Assert.Equal(new Vector3(-s.x, s.y).normalized, F.balls[0].GetComponent<Rigidbody>().velocity.normalized);
    }

    [Fact]
    public void PaddleStaysOnScreenWithinItsWidthBounds() {
        Go(true, "click Classic", "click 3", "click Play", "click Play", "release");
        for (int i = 0; i < 12; i++)
            P.IncreaseWidth();
        Do("slide 100");
        // Twelve increases give width 13, but twelve decreases give 2 rather than 1, so shrinking
        // stops at a bound.
        Assert.Equal(13, P.playerCollider.size.x);
        // At the right end x equals Edge(1) less the full width 13; at the left end it equals
        // Edge(0).
        Assert.Equal(Edge(1) - 13, P.transform.position.x, 3);
        for (int i = 0; i < 12; i++)
            P.DecreaseWidth();
        Do("slide 0");
        Assert.Equal(2, P.playerCollider.size.x);
        Assert.Equal(Edge(0), P.transform.position.x, 3);
    }

    [Fact]
    public void WeightedDrawReachesEveryKeyWithinItsBand() {
        Go(false);
        var weights = Singleton<SpellManager>.Instance.weights;
        // 9700 draws must put each key between 70 and 130 times its weight: a key of weight 2 must
        // come up 140 to 260 times.
        var counts = Enumerable.Range(0, 9700).Select(_ => WeightedRandomizer.From(weights).TakeOne()).GroupBy(k => k).ToDictionary(g => g.Key, g => g.Count());
        Assert.All(weights, w => Assert.InRange(counts.GetValueOrDefault(w.Key), w.Value * 70, w.Value * 130));
        var zero = new Dictionary<string, int> { { "never", 0 }, { "a", 1 }, { "b", 1 } };
        // A key of weight 0 must never be drawn, even while the keys beside it have weight 1.
        Assert.DoesNotContain("never", Enumerable.Range(0, 100).Select(_ => WeightedRandomizer.From(zero).TakeOne()));
    }

    [Fact]
    public void OnlyTheLastBallCostsALife() {
        Go(false, "click Classic", "click Play", "click Play", "release");
        var spells = Singleton<SpellManager>.Instance;
        spells.OnActivate(SpellType.DoubleBall);
        Assert.Equal(2, F.balls.Count);
        spells.OnActivate(SpellType.TrippleBall);
        // TrippleBall triples the current count: 2 balls become 6.
        Assert.Equal(6, F.balls.Count);
        var zone = Camera.main.GetComponentInChildren<DeathZoneTrigger>();
        for (int n = 5; n > 0; n--) {
            var ball = F.balls.Last(); // the level's own ball first, a pooled clone last
            zone.OnTriggerEnter(ball.GetComponent<Collider>());
            // Each of the first five losses removes one ball and deactivates it, and lives stay at
            // 3.
            Assert.Equal((n, 3, false), (F.balls.Count, F.GetCountLives(), ball.gameObject.activeSelf));
        }
        zone.OnTriggerEnter(F.balls[0].GetComponent<Collider>());
        Assert.Equal(2, F.GetCountLives());
        // Only the loss of the last ball costs a life and plays the loss clip.
        Assert.True(Heard("ballLoseClip"));
        spells.OnActivate(SpellType.Death);
        // The Death spell takes a life directly, without any ball being lost.
        Assert.Equal(1, F.GetCountLives());
        // A pooled clone caught on the paddle, launched and lost, another still flying: a restart
        // leaves the level's one ball, held, and the pool whole.
        Do("wait 0.1");
        spells.OnActivate(SpellType.TrippleBall);
        var pool = Singleton<BallsPool>.Instance.pooledObjects;
        var caught = F.balls.First(b => pool.Contains(b.gameObject));
        caught.ChangeState(BallState.Idle, P, Vector3.zero);
        Do("release", "wait 0.1");
        zone.OnTriggerEnter(caught.GetComponent<Collider>());
        Do("click Pause", "click Restart", "wait 0.1");
        Assert.Equal((1, false), (F.balls.Count, F.balls[0].ballInPlay));
        // A destroyed Unity object compares equal to null, so this checks that the restart
        // destroyed no pooled ball.
        Assert.DoesNotContain(pool, o => o == null);
        zone.OnTriggerEnter(F.balls[0].GetComponent<Collider>());
        // Lives read 2 after this loss, so the restart has put them back above the 1 that Death
        // left.
        Assert.Equal(2, F.GetCountLives());
    }

    [Fact]
    public void TimedSpellsEndAfterTenSeconds() {
        Go(false, "click Classic", "click Play", "click Play");
        foreach (var b in F.allBlockOnField)
            b.chance = 0; // no other spell drops meanwhile
        foreach (var s in new[] { SpellType.Magnit, SpellType.Laser, SpellType.BigBall, SpellType.PowerBall, SpellType.FreezeZone, SpellType.SpeedDown })
            Singleton<SpellManager>.Instance.OnActivate(s);
        var ball = F.balls[0];
        var block = F.allBlockOnField.First(b => b.GetType() == typeof(Block));
        // At 9.9 s all six effects are still active.
        Do("wait 9.9");
        Assert.True(P.HasMagnit() && P.HasLaser() && P.gun2.gameObject.activeSelf && F.freezeArea.gameObject.activeSelf);
        Assert.Equal(1.3f, ball.transform.localScale.x, 3);
        Assert.True(block.GetComponent<BoxCollider>().isTrigger);
        Assert.False(ball.ballInPlay);
        Assert.True(Heard("laserShotClip"));
        Do("wait 0.2");
        O.Clear();
        // O is cleared after the 10 s mark, so any laser shot heard afterwards would come from a
        // spell that had not ended.
        Do("wait 0.5");
        Assert.False(P.HasMagnit() || P.HasLaser() || P.gun2.gameObject.activeSelf || F.freezeArea.gameObject.activeSelf);
        Assert.Equal(1, ball.transform.localScale.x, 3);
        Assert.False(block.GetComponent<BoxCollider>().isTrigger);
        Assert.True(ball.ballInPlay);
        // Once SpeedDown ends, the ball's speed is back at 20.
        Assert.Equal(20, ball.GetComponent<Rigidbody>().velocity.magnitude, 3);
        Assert.False(Heard("laserShotClip"));
    }

    [Fact]
    public void MusicAndSoundTogglesStayInStepBothWays() {
        PlayerPrefs.SetInt("MUSIC_ON", 0);
        PlayerPrefs.SetInt("SOUND_ON", 0);
        Go(false, "wait 2", "click Music", "click Sound", "key 7", "wait 0.5");
        Assert.Contains("Music on, Sound on", S);
        // Both prefs start at 0, so a sum of 2 means each toggle has been stored as 1.
        Assert.Equal(2, PlayerPrefs.GetInt("MUSIC_ON") + PlayerPrefs.GetInt("SOUND_ON"));
        Assert.Equal((0.6f, 1f), (SingletonPrefab<MusicManager>.Instance.currentAudoSourceMusic.volume, AudioListener.volume));
        // The click sound must be the last entry, so it plays once sound is back on.
        Assert.Equal("sound: clickMenuClip", O.Last());
        Do("click Music", "click Sound", "key 1");
        Assert.Contains("Music off, Sound off", S);
        Assert.Equal((0f, 0f), (SingletonPrefab<MusicManager>.Instance.currentAudoSourceMusic.volume, AudioListener.volume));
    }

    [Fact]
    public void UnsupportedDeviceLanguageFallsBackToEnglish() {
        System.Environment.SetEnvironmentVariable("LANGUAGE", "xx");
        // ru is chosen first so that a fall back to en can be told apart from a language that
        // never changed.
        LanguageManager.Instance.ChangeLanguage("ru");
        Go(false);
        Assert.Equal("Lvl", LanguageManager.Instance.GetTextValue("Lvl"));
        Assert.Equal("en", LanguageManager.Instance.defaultLanguage);
    }

    [Fact]
    public void RateUsShowsFromTheFourthLaunch() {
        for (int launch = 1; launch <= 5; launch++) {
            Go(false);
            // The buttons are hidden on launches 1 to 3 and shown on 4 and 5.
            Assert.All(Singleton<RateUsManager>.Instance.rateUsButton, b => Assert.Equal(launch > 3, b.gameObject.activeSelf));
        }
        // The launch counter stops at 3 after five launches.
        Assert.Equal(3, PlayerPrefs.GetInt("countStartingApp"));
    }

    [Fact]
    public void PoolsTakeBackTheirOwnAtTheEnd() {
        Go(false);
        var balls = Singleton<BallsPool>.Instance;
        var lasers = Singleton<LasetProjectilePool>.Instance;
        // dynamic lets the same checks run on both pool types, which share no shown base type.
        foreach (dynamic pool in new object[] { balls, lasers }) {
            List<GameObject> list = pool.pooledObjects;
            GameObject first = list[0];
            first.SetActive(true);
            pool.PlaceInEndPool(first);
            // PlaceInEndPool moves the object to the end of the list and deactivates it, and the
            // list keeps its ten entries.
            Assert.Same(first, list.Last());
            Assert.False(first.activeSelf);
            Assert.Equal(10, list.Count);
            Assert.NotSame(first, pool.GetPooledObject());
            pool.willGrow = false;
            list.ForEach(o => o.SetActive(true));
            // With willGrow off and every entry active, GetPooledObject has nothing to hand out
            // and returns null.
            Assert.Null(pool.GetPooledObject());
        }
        GameObject a = new GameObject("stray"), b = new GameObject("stray");
        balls.PlaceInEndPool(a);
        lasers.PlaceInEndPool(b);
        Do("wait 0.1");
        // Each pool is given an object it never made: after a wait the ball pool's stray compares
        // as destroyed, while the laser pool's stray survives.
        Assert.True(a == null && b != null);
    }
}
