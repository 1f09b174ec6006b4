// Stand-in of the Play Games plug-in's platform: a local sign-in that Activate installs as Social's platform.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled;

        // A test sets this to make every sign-in fail.
        public static bool RefuseSignIn;

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public PlayGamesClientConfiguration Configuration { get; private set; }

        // Best score reported per leaderboard, and the last screen opened ("leaderboard" or "achievements").
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public string ShownUI;

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            Configuration = configuration;
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration);
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Log("activated");
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void SignOut()
        {
            user.SignOut();
            Log("signed out");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok && (!Scores.ContainsKey(board) || Scores[board] < score)) Scores[board] = score;
            Log("score " + score + " to " + board + (ok ? "" : " refused: not signed in"));
            if (callback != null) callback(ok);
        }

        public void ShowLeaderboardUI()
        {
            if (user.authenticated) ShownUI = "leaderboard";
            Log("leaderboard UI");
        }

        public void ShowAchievementsUI()
        {
            if (user.authenticated) ShownUI = "achievements";
            Log("achievements UI");
        }

        // Progress reported per achievement while signed in.
        public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

        /// <summary>
        /// This stub stores the progress as given, while the plug-in reads it as a percentage,
        /// where 100 or more unlocks the achievement.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok) Progress[achievementID] = progress;
            Log("achievement " + achievementID + " " + progress + (ok ? "" : " refused: not signed in"));
            if (callback != null) callback(ok);
        }

        /// <summary>
        /// This stub always answers an empty array, unlike the plug-in, which loads the signed-in
        /// player's achievements from the service.
        /// </summary>
        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (callback != null) callback(new IAchievement[0]);
        }

        internal static void Log(string message)
        {
            if (DebugLogEnabled) Debug.Log("PlayGames: " + message);
        }
    }
}
