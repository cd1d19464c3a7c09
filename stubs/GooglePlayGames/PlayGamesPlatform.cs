// Stand-in for the Google sign-in library (GooglePlayGames): a plain sign-in service. Once activated it
// answers the engine's Social.localUser; signing in always succeeds, as this machine's one player, and
// the email is made from that player's id.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { Success = 0, SignInRequired = 4, Error = 13 }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly LocalUser user = new LocalUser();

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
        /// <summary>
        /// The config is ignored here and a fresh platform replaces the old one; the library builds
        /// its client from that config.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration config) { instance = new PlayGamesPlatform(); }
        public static void Activate() { Social.Active = Instance; }

        public ILocalUser localUser { get { return user; } }

        public void GetUserEmail(Action<CommonStatusCodes, string> callback)
        {
            if (user.authenticated) callback(CommonStatusCodes.Success, user.id + "@players.local");
            else callback(CommonStatusCodes.SignInRequired, null);
        }

        public void SignOut() { user.signedIn = false; }

        class LocalUser : ILocalUser
        {
            internal bool signedIn;
            public string id { get { return "g" + SystemInfo.deviceUniqueIdentifier.Substring(0, 12); } }
            public string userName { get { return "Player " + id; } }
            public bool authenticated { get { return signedIn; } }
            public void Authenticate(Action<bool> callback)
            {
                // Sign-in always succeeds here, with no account prompt, whereas the library's
                // sign-in can fail and report false.
                signedIn = true;
                callback(true);
            }
        }
    }
}
