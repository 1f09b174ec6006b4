// Stand-in of the Play Games plug-in's local user: signs in one player named by GPGS_USER_NAME / GPGS_USER_EMAIL.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public string userName { get; private set; }
        public string email { get; private set; }

        /// <summary>
        /// While signed in, this stub gives the email as the id, unlike the plug-in, whose id is
        /// the player's Play Games id.
        /// </summary>
        public string id
        {
            get { return authenticated ? email : ""; }
        }

        public PlayGamesLocalUser()
        {
            userName = "";
            email = "";
        }

        public void Authenticate(Action<bool> callback)
        {
            if (!PlayGamesPlatform.RefuseSignIn)
            {
                authenticated = true;
                userName = Setting("GPGS_USER_NAME", "Player");
                email = Setting("GPGS_USER_EMAIL", "player@example.com");
            }
            PlayGamesPlatform.Log(authenticated ? "signed in " + userName : "sign-in refused");
            if (callback != null) callback(authenticated);
        }

        internal void SignOut()
        {
            authenticated = false;
            userName = "";
            email = "";
        }

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
