// Plain stand-in for Google Play Games (GooglePlayGames) and UnityEngine.Social: no platform here.
// The local user signs in at once; ReportScore keeps each leaderboard's best; ShowLeaderboardUI prints
// them to standard output. Written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Social: Authenticate, signed in");
            authenticated = true;
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static readonly SocialPlatforms.LocalUser localUser = new SocialPlatforms.LocalUser();

        /// <summary>Best score per leaderboard id, as reported.</summary>
        internal static readonly SortedDictionary<string, long> bests = new SortedDictionary<string, long>();

        public static void ShowLeaderboardUI()
        {
            if (bests.Count == 0)
                Console.WriteLine("Leaderboard: no scores");
            foreach (KeyValuePair<string, long> best in bests)
                Console.WriteLine("Leaderboard " + best.Key + ": " + best.Value);
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social: ShowAchievementsUI");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Debug.Log("PlayGames: Activate");
            return Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            UnityEngine.Debug.Log("PlayGames: ReportScore " + score + " to " + board);
            long best;
            if (!UnityEngine.Social.bests.TryGetValue(board, out best) || score > best)
                UnityEngine.Social.bests[board] = score;
            // This stub always passes true to the callback, and so does ReportProgress; the real
            // Google Play Games calls pass false when the report fails.
            callback(true);
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            UnityEngine.Debug.Log("PlayGames: ReportProgress " + achievementId + " " + progress);
            callback(true);
        }
    }
}
