// Stand-in for the rest of the engine that the scripts touch: camera, screen, application, debug log,
// PlayerPrefs kept in a file, audio that reports each clip started, and renderers, particles, canvas,
// fonts and gizmos that only hold values. Also the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

    public class Camera : Behaviour {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public static Camera main { get { return Object.FindObjectsOfType<Camera> ().FirstOrDefault (c => c.CompareTag ("MainCamera")); } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Always maps as an orthographic camera looking along +z, whatever orthographic and the
        /// camera's rotation hold; Unity projects through the real rotation and perspective.
        /// Example: viewport (1, 0.5) with size 5 on a 720x1280 screen gives x = p.x +
        /// 0.5·2·5·0.5625 = p.x + 2.8125.
        /// </summary>
        public Vector3 ViewportToWorldPoint (Vector3 v) {
            var p = transform.position;
            return new Vector3 (p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }
        public Vector3 ScreenToWorldPoint (Vector3 s) { return ViewportToWorldPoint (new Vector3 (s.x / Screen.width, s.y / Screen.height, s.z)); }
        public Vector3 ViewportToScreenPoint (Vector3 v) { return new Vector3 (v.x * Screen.width, v.y * Screen.height, v.z); }
    }

    public static class Screen {
        /// <summary>
        /// Fixed numbers, where Unity reports the actual device screen.
        /// </summary>
        public static int width = 720, height = 1280, sleepTimeout;
        public static float dpi = 320;
    }

    public static class SleepTimeout {
        public const int NeverSleep = -1, SystemSetting = -2;
    }

    public static class Application {
        public static int targetFrameRate = -1;
        public static string bundleIdentifier = "com.example.arcade";
        /// <summary>
        /// Only prints the link, where Unity opens it.
        /// </summary>
        public static void OpenURL (string url) { Engine.Print ("open url: " + url); }
    }

    public static class Debug {
        public static void Log (object message) { Engine.Print ("log: " + message); }
    }

    // Kept in the file that PLAYERPREFS_FILE names, by default ~/.playerprefs, one "key<TAB>type<TAB>value" a line.
    public static class PlayerPrefs {
        static Dictionary<string, object> values;
        static string file {
            get {
                return Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE")
                    ?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".playerprefs");
            }
        }

        static Dictionary<string, object> Values () {
            if (values == null) {
                values = new Dictionary<string, object> ();
                if (File.Exists (file))
                    foreach (var parts in File.ReadAllLines (file).Select (l => l.Split ('\t')).Where (p => p.Length == 3))
                        values[parts[0]] = parts[1] == "i" ? int.Parse (parts[2]) : parts[1] == "f" ? float.Parse (parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
            }
            return values;
        }

        static T Get<T> (string key, T defaultValue) {
            object v;
            return Values ().TryGetValue (key, out v) && v is T ? (T)v : defaultValue;
        }

        static void Set (string key, object value) {
            Values ()[key] = value;
            // The whole file is rewritten on every Set, while Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllLines (file, values.Select (p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString (p.Value, CultureInfo.InvariantCulture)));
        }

        public static int GetInt (string key, int defaultValue = 0) { return Get (key, defaultValue); }
        public static float GetFloat (string key, float defaultValue = 0) { return Get (key, defaultValue); }
        public static string GetString (string key, string defaultValue = "") { return Get (key, defaultValue); }
        public static void SetInt (string key, int value) { Set (key, value); }
        public static void SetFloat (string key, float value) { Set (key, value); }
        public static void SetString (string key, string value) { Set (key, value); }
        public static bool HasKey (string key) { return Values ().ContainsKey (key); }

        public static void DeleteAll () {
            values = new Dictionary<string, object> ();
            File.Delete (file);
        }
    }

    public class AudioClip : Object {
        public float length;
    }

    public static class AudioListener {
        public static float volume = 1;
    }

    // Reports each clip it starts, with "(muted)" when nothing of it can be heard.
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1, minDistance = 1, maxDistance = 500, spatialBlend;
        public bool loop, playOnAwake = true, ignoreListenerVolume;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }

        void OnEnable () {
            if (playOnAwake && clip != null)
                Play ();
        }

        public void Play () {
            // isPlaying stays true until Stop, even for a clip that does not loop, while Unity
            // clears it when the clip ends.
            isPlaying = clip != null;
            Report (clip, 1);
        }

        public void Stop () { isPlaying = false; }

        public void PlayOneShot (AudioClip oneShot, float volumeScale = 1) { Report (oneShot, volumeScale); }

        void Report (AudioClip c, float scale) {
            if (c == null || !isActiveAndEnabled)
                return;
            bool audible = volume * scale * (ignoreListenerVolume ? 1 : AudioListener.volume) > 0;
            Engine.Print ("sound: " + c.name + (audible ? "" : " (muted)"));
        }
    }

    public class Sprite : Object { }
    public class Material : Object { }

    public class Font : Object {
        public Font (string name) { this.name = name; }
    }

    public class Renderer : Component {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer {
        public bool useWorldSpace = true;
        public Vector3[] positions = new Vector3[2];
        public void SetPosition (int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition (int index) { return positions[index]; }
    }

    public class ParticleSystem : Component {
        public bool loop = true;
        public bool isPlaying { get; private set; }
        public void Play () { isPlaying = true; }
        public void Stop () { isPlaying = false; }
    }

    public class Canvas : Behaviour {
        public float scaleFactor = 1;
    }

    public static class Gizmos {
        public static Color color;
        /// <summary>
        /// Draws nothing here, unlike Unity's Scene view.
        /// </summary>
        public static void DrawWireSphere (Vector3 center, float radius) { }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class Header : Attribute { public Header (string header) { } }
    public class Space : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }
    public class ContextMenu : Attribute { public ContextMenu (string itemName) { } }

    public class RequireComponent : Attribute {
        public Type m_Type;
        public RequireComponent (Type type) { m_Type = type; }
    }
}

namespace UnityEngine.Audio {
    public class AudioMixerGroup : Object { }
}
