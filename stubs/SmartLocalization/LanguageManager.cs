// Stand-in for Smart Localization: texts and fonts from the game's key=value language files (Languages/<code>.txt).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization {
    public class SmartCultureInfo {
        public string languageCode;
        public SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }
    }

    public class LanguageManager {
        static LanguageManager instance;
        public static LanguageManager Instance => instance ?? (instance = new LanguageManager());

        public string defaultLanguage = "en";
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();

        LanguageManager() { ChangeLanguage(defaultLanguage); }

        static string FileOf(string code) => Path.Combine(AppContext.BaseDirectory, "Languages", code + ".txt");

        static bool Supported(string code) =>
            !string.IsNullOrEmpty(code) && code.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && File.Exists(FileOf(code));

        // The device language from LANGUAGE, LC_ALL or LANG ("ru_RU.UTF-8" gives "ru"), when a file exists for it.
        public SmartCultureInfo GetDeviceCultureIfSupported() {
            foreach (var name in new[] { "LANGUAGE", "LC_ALL", "LANG" }) {
                string v = Environment.GetEnvironmentVariable(name);
                if (string.IsNullOrEmpty(v)) continue;
                string code = v.Split(':', '_', '.', '@', '-')[0].ToLowerInvariant();
                return Supported(code) ? new SmartCultureInfo(code) : null;
            }
            return null;
        }

        // An unknown code keeps the current language.
        public void ChangeLanguage(string languageCode) {
            if (!Supported(languageCode)) return;
            texts.Clear();
            foreach (var line in File.ReadAllLines(FileOf(languageCode))) {
                int i = line.IndexOf('=');
                if (i > 0) texts[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
        }

        public string GetTextValue(string key) => texts.TryGetValue(key, out var v) ? v : null;

        public Font GetFont(string key) {
            string name = GetTextValue(key);
            if (name == null) return null;
            Font f;
            // Makes a new, empty Font named after the key's text value and caches it by that name,
            // where Smart Localization returns the font asset stored for the key.
            if (!fonts.TryGetValue(name, out f)) fonts[name] = f = new Font(name);
            return f;
        }
    }
}
