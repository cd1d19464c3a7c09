// Stand-in for the engine (UnityEngine.SocialPlatforms, Social): the platform's sign-in; a platform
// library (the Google stand-in) may take it over with Social.Active.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The platform that answers; with none set, sign-in fails as on a machine without one.</summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active != null ? Active.localUser : NoPlatform.User; } }

        class NoPlatform : ILocalUser
        {
            internal static readonly NoPlatform User = new NoPlatform();
            public string id { get { return "0"; } }
            public string userName { get { return ""; } }
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback(false); }
        }
    }
}
