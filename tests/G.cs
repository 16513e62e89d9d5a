using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Setup shared by the tests: fresh saved settings, English device, a fixed seed, printed lines in O.
public abstract class G : IDisposable {
    static readonly string Lang0 = Environment.GetEnvironmentVariable("LANGUAGE");
    protected readonly List<string> O = new List<string>();
    protected Host H;

    protected G() {
        if (Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") == null)
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        Environment.SetEnvironmentVariable("LANGUAGE", "en");
        Engine.Output = O.Add;
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
    }

    public void Dispose() { Environment.SetEnvironmentVariable("LANGUAGE", Lang0); }

    // A launch (saved settings kept), then the player's commands.
    protected void Go(bool god, params string[] cmds) { H = new Host(god); Do(cmds); }
    protected void Do(params string[] cmds) { foreach (var c in cmds) H.Do(c); }
    protected string S => H.Screen();
    protected bool Heard(string clip) => O.Any(l => l.StartsWith("sound: " + clip));
    protected static GameplayManager GM => Singleton<GameplayManager>.Instance;
    protected static Gamefield F => GM.gameField;
    protected static Player P => F.player;
    protected static float Edge(float side) => Camera.main.ViewportToWorldPoint(new Vector3(side, 1)).x;
    // The camera size that fits a level of this width.
    protected static float Fit(int width) => (width + 2) / (720f / 1280) / 2;

    // The player, every 0.05 s: launches a held ball, then keeps the paddle under the lowest ball
    // (or under x() when given), or away from it; until done.
    protected void Play(Func<bool> done, bool catchIt = true, Func<float?> x = null) {
        for (int i = 0; i < 2400 && !done(); i++) {
            var b = F.balls.Where(o => o != null && o.gameObject.activeInHierarchy).OrderBy(o => o.transform.position.y).FirstOrDefault();
            if (b != null && GM.gameState == GameState.Play) {
                float bx = x?.Invoke() ?? b.transform.position.x, w = P.playerCollider.size.x;
                var l = P.limitX;
                if (!b.ballInPlay)
                    Do("slide 30", "release");
                else
                    Do("slide " + (catchIt ? (bx - w / 2 - l.x) / (l.y - l.x) * 100 : bx > 0 ? 0 : 100).ToString(CultureInfo.InvariantCulture));
            }
            Do("wait 0.05");
        }
        Assert.True(done());
    }
}
