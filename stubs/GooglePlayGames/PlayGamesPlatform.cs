// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform, BasicApi.PlayGamesClientConfiguration):
// no Play Games account exists here, so the player is never authenticated.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                // Builds an empty configuration, while the plugin's builder carries settings such
                // as saved games and scopes, which this stub lacks.
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform _instance;
        private PlayGamesClientConfiguration _configuration;

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            _configuration = configuration;
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration);
                }
                return _instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            _instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public bool IsAuthenticated()
        {
            return false;
        }

        /// <summary>There is no Play Games account: sign-in answers false on the next frame.</summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            if (DebugLogEnabled)
            {
                Debug.Log("PlayGamesPlatform: no Play Games account, not authenticated");
            }
            if (callback == null)
            {
                return;
            }
            ServiceStandIns.NextFrame.Run(() => callback(false));
        }

        /// <summary>
        /// Empty here, while the plugin signs the player out of Play Games.
        /// </summary>
        public void SignOut()
        {
        }
    }
}
