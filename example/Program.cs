// The host: builds the scene, runs the frames and turns typed commands into the taps, drags, releases
// and keys that Unity would deliver; after each command it prints what the screen would show.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no state of its own; every command and every screen dump reads the live scene through
/// Unity's lookups and the managers' singletons.
/// </summary>
public class Host {
    /// <summary>
    /// Resets the engine before building, then runs one frame, so the first Screen call already
    /// sees the built scene.
    /// </summary>
    public Host (bool godmode = false, bool testmode = false) {
        Engine.Reset ();
        Scene.Build (godmode, testmode);
        Engine.Frame ();
    }

    /// <summary>
    /// Matches either the object's name or any Text below it, both ignoring case, so 'click rate
    /// us' finds the button named RateUs by its label 'Rate us'; with several matches the first one
    /// returned wins.
    /// </summary>
    static T Visible<T> (string name) where T : Component {
        return UnityEngine.Object.FindObjectsOfType<T> ().FirstOrDefault (c => string.Equals (c.name, name, StringComparison.OrdinalIgnoreCase)
            || c.GetComponentsInChildren<Text> ().Any (t => string.Equals (t.text, name, StringComparison.OrdinalIgnoreCase)));
    }

    // One command: click NAME, slide VALUE, release, key KEY, wait SECONDS.
    public void Do (string line) {
        // Splitting into at most two parts keeps spaces in the argument: 'click rate us' gives
        // 'click' and 'rate us'.
        var parts = line.Trim ().Split (new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim () : "";
        // The command word ignores case, so 'Click' works too.
        switch (parts[0].ToLowerInvariant ()) {
            case "click":
                // The lookup runs inside the callback given to Engine.MouseUp, so it sees the
                // scene as it is when that callback runs.
                Engine.MouseUp (true, () => {
                    var button = Visible<Button> (arg);
                    var toggle = Visible<Toggle> (arg);
                    // A button wins over a toggle that matches the same text; both are clicked
                    // with null event data.
                    if (button != null)
                        button.OnPointerClick (null);
                    else if (toggle != null)
                        toggle.OnPointerClick (null);
                    else
                        Engine.Print ("no visible button " + arg);
                });
                break;
            case "slide":
                Engine.MouseUp (true, () => {
                    var slider = UnityEngine.Object.FindObjectOfType<Slider> ();
                    // Scene builds one Slider, the paddle's, so the first one found is that one;
                    // the value is parsed with the invariant culture, so '37.5' works on any
                    // locale, and text that isn't a number throws.
                    if (slider != null)
                        slider.value = float.Parse (arg, System.Globalization.CultureInfo.InvariantCulture);
                    else
                        Engine.Print ("no visible slider");
                });
                break;
            case "release":
                Engine.MouseUp (false);
                break;
            case "key":
                // A lone digit becomes its Alpha key, so 'key 1' means KeyCode.Alpha1; other names
                // parse ignoring case, and an unknown one throws.
                Engine.KeyUp ((KeyCode)Enum.Parse (typeof (KeyCode), arg.Length == 1 && char.IsDigit (arg[0]) ? "Alpha" + arg : arg, true));
                break;
            case "wait":
                Engine.Run (float.Parse (arg, System.Globalization.CultureInfo.InvariantCulture));
                break;
            default:
                Engine.Print ("commands: click NAME, slide VALUE, release, key KEY, wait SECONDS");
                break;
        }
    }

    /// <summary>
    /// Builds one header line, one line per window found, and two field lines only while the field
    /// has a player.
    /// </summary>
    public string Screen () {
        var gameplay = Singleton<GameplayManager>.Instance;
        var s = new StringBuilder ();
        s.AppendFormat ("== {0} | {1} | time {2:F1}{3}\n", gameplay.gameState, gameplay.gameType, Time.time, Time.timeScale == 0 ? " (frozen)" : "");
        foreach (var w in UnityEngine.Object.FindObjectsOfType<WindowPopup> ()) {
            s.Append ("[" + w.name + "]");
            // Texts inside a Selectable are labels of controls listed later, and empty texts are
            // skipped.
            foreach (var t in w.GetComponentsInChildren<Text> ().Where (t => t.GetComponentInParent<Selectable> () == null && t.text != ""))
                s.Append (" " + t.text);
            // Each level item prints its number, 'locked' and 'selected' when those parts are
            // active, and one * per star whose color equals starActiveColor exactly, e.g. ' 2
            // selected **'.
            foreach (var item in w.GetComponentsInChildren<LevelItemPrefab> ())
                s.AppendFormat (" {0}{1}{2}{3}", item.levelTexts[0].text, item.lockPart.activeSelf ? " locked" : "", item.activePart.activeSelf ? " selected" : "",
                                " " + new string ('*', item.stars.Count (i => i.color == item.starActiveColor)));
            // HUD stars are matched to the window holding them; a star counts as lit when its red
            // channel exceeds 0.99, which the 0.3 gray unlit stars never reach.
            var stars = Singleton<HudManager>.Instance.stars.Where (i => i.GetComponentInParent<WindowPopup> () == w);
            if (stars.Any ())
                s.Append (" stars " + new string ('*', stars.Count (i => i.color.r > 0.99f)));
            // The slider and level items are left out of the controls list; toggles get on or off
            // appended.
            var controls = w.GetComponentsInChildren<Selectable> ().Where (c => !(c is Slider) && c.GetComponent<LevelItemPrefab> () == null);
            s.Append (" | buttons: " + string.Join (", ", controls.Select (c => c.name + (c is Toggle ? (((Toggle)c).isOn ? " on" : " off") : ""))) + "\n");
        }
        var field = gameplay.gameField;
        if (field.player != null) {
            s.AppendFormat ("lives {0} | score {1} | camera size {2:F2}\n", field.GetCountLives (), field.GetScore (), Camera.main.orthographicSize);
            // Null and inactive balls are left out of the count.
            var balls = field.balls.Where (b => b != null && b.gameObject.activeInHierarchy).ToList ();
            // Blocks count only when IsAlive, so broken blocks and every metal block, which
            // reports false, are left out of 'blocks left'.
            s.AppendFormat ("field: {0} ball(s) {1} | {2} blocks left | paddle x {3:F1} width {4:F1}",
                            balls.Count, string.Join (" ", balls.Select (b => (b.ballInPlay ? "flying " : "held ") + b.transform.position)),
                            field.allBlockOnField.Count (b => b.IsAlive ()), field.player.transform.position.x, field.player.playerCollider.size.x);
            var line = UnityEngine.Object.FindObjectOfType<LineRenderer> ();
            if (line != null)
                s.AppendFormat (" | aim {0} -> {1}", line.GetPosition (0), line.GetPosition (1));
            var spells = UnityEngine.Object.FindObjectsOfType<Spell> ();
            if (spells.Any ())
                s.Append (" | spells falling: " + string.Join (" ", spells.Select (p => p.spellType + " " + p.transform.position)));
            s.Append ("\n");
        }
        return s.ToString ();
    }

    static void Main (string[] args) {
        // Forces the invariant culture so printed floats use a dot, the same form the commands
        // parse back.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        if (args.Contains ("--seed"))
            UnityEngine.Random.InitState (int.Parse (args[Array.IndexOf (args, "--seed") + 1]));
        var host = new Host (args.Contains ("--godmode"), args.Contains ("--testmode"));
        Console.Write (host.Screen ());
        string line;
        // Reads commands until end of input, skips blank lines and echoes each one before its
        // screen.
        while ((line = Console.ReadLine ()) != null) {
            if (line.Trim () == "")
                continue;
            Console.WriteLine ("> " + line.Trim ());
            host.Do (line);
            Console.Write (host.Screen ());
        }
    }
}
