using UnityEngine;

namespace CyneVik.GameConstructor {
    // Game-wide settings set in the scene: test/god modes, backgrounds and music tracks.
    public class GameConstructor : SingletonPrefab<GameConstructor> {
        public bool testmode;
        public bool godmode;
        public Sprite[] backgrounds;
        public AudioClip[] musicMain;
    }
}
