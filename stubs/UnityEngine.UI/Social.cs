// Stand-in for UnityEngine.Social: the active platform (a local one until another is activated).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
    public static class Social {
        static ISocialPlatform s_Active;
        public static ISocialPlatform Active {
            // Unity starts with the running platform's own default implementation, while this stub
            // always starts with Local until Active is set.
            get { return s_Active ?? (s_Active = new Local()); }
            set { s_Active = value; }
        }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) {
            Active.ReportScore(score, board, callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms {
    public interface ILocalUser {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    // The player on this device signs in at once; each board keeps the player's best score.
    public class Local : ISocialPlatform, ILocalUser {
        protected readonly Dictionary<string, long> boards = new Dictionary<string, long>();
        public bool authenticated { get; private set; }
        public ILocalUser localUser { get { return this; } }

        public void Authenticate(Action<bool> callback) {
            authenticated = true;
            if (callback != null) callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            if (authenticated) {
                long best;
                if (!boards.TryGetValue(board, out best) || score > best) boards[board] = score;
            }
            if (callback != null) callback(authenticated);
        }
    }
}
