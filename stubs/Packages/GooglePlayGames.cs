// Stand-in for Google Play Games: a local social platform whose leaderboard UI prints the board.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi {
    public class PlayGamesClientConfiguration {
        public class Builder {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames {
    public class PlayGamesPlatform : Local {
        static PlayGamesPlatform s_Instance;
        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance {
            get { return s_Instance ?? (s_Instance = new PlayGamesPlatform()); }
        }

        /// <summary>
        /// The configuration is ignored here, whereas the Google Play Games plugin builds its
        /// client from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) {
            s_Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate() {
            Social.Active = Instance;
            return Instance;
        }

        public void ShowLeaderboardUI(string board) {
            long best;
            Engine.Print("leaderboard " + board + ": " + (boards.TryGetValue(board, out best) ? "you " + best : "no scores"));
        }
    }
}
