// Stand-in for the Facebook SDK for Unity: a plain in-process sign-in service, no network.
using System.Collections.Generic;
using System.Globalization;

namespace Facebook.Unity
{
    /// <summary>
    /// Every call answers at once, synchronously. Logging in always succeeds with a token and a user
    /// id made from a counter; the graph knows only the signed-in user, who has no friends.
    /// </summary>
    public static class FB
    {
        static int counter;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>Marks the SDK initialized, then calls onInitComplete. onHideUnity is never called.</summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn("publish", permissions, callback);
        }

        // Token "stub-<kind>-<n>[-perm,perm]" and user id 100000000000000 + n for the n-th login.
        static void LogIn(string kind, IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            int n = ++counter;
            string perms = permissions == null ? "" : string.Join(",", permissions);
            string userId = (100000000000000L + n).ToString(CultureInfo.InvariantCulture);
            AccessToken token = new AccessToken("stub-" + kind + "-" + n + (perms.Length > 0 ? "-" + perms : ""), userId);
            AccessToken.CurrentAccessToken = token;
            StubResult r = new StubResult(new Dictionary<string, object> {
                { "access_token", token.TokenString }, { "user_id", userId }, { "granted_permissions", perms } });
            r.AccessToken = token;
            if (callback != null) callback(r);
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        /// <summary>
        /// Answers a graph query ("/path?params") for the signed-in user:
        /// "me" or an id -> {"id","name"}; ".../friends", ".../invitable_friends", ".../apprequests" and
        /// other edges -> {"data":[]}; ".../picture" -> {"data":{"url":"","is_silhouette":true}} with no
        /// Texture; POST and DELETE -> {"success":true}. Not signed in -> an OAuth error.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            StubResult r;
            if (!IsLoggedIn) r = NotSignedIn();
            else if (method != HttpMethod.GET) r = new StubResult(new Dictionary<string, object> { { "success", true } });
            else
            {
                string path = (query ?? "").Split('?')[0].Trim('/');
                string[] parts = path.Split('/');
                string id = parts[0] == "me" || parts[0] == "" ? AccessToken.CurrentAccessToken.UserId : parts[0];
                if (parts.Length == 1)
                    r = new StubResult(new Dictionary<string, object> { { "id", id }, { "name", "User " + id } });
                else if (parts[1] == "picture")
                    r = new StubResult(new Dictionary<string, object> {
                        { "data", new Dictionary<string, object> { { "url", "" }, { "is_silhouette", true } } } });
                else
                    r = new StubResult(new Dictionary<string, object> { { "data", new List<object>() } });
            }
            if (callback != null) callback(r);
        }

        /// <summary>Answers {"request": id, "to": [...]}, the id being 200000000000000 + a counter.</summary>
        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters,
            IEnumerable<string> excludeIds, int? maxRecipients, string data, string title,
            FacebookDelegate<IAppRequestResult> callback)
        {
            StubResult r;
            if (!IsLoggedIn) r = NotSignedIn();
            else
            {
                string requestId = (200000000000000L + ++counter).ToString(CultureInfo.InvariantCulture);
                r = new StubResult(new Dictionary<string, object> {
                    { "request", requestId }, { "to", new List<string>(to ?? new string[0]) } });
                r.RequestID = requestId;
            }
            if (callback != null) callback(r);
        }

        /// <summary>Answers with an empty Url.</summary>
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            if (callback != null) callback(EmptyAppLink());
        }

        public static class Mobile
        {
            /// <summary>Answers with an empty Url.</summary>
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                if (callback != null) callback(EmptyAppLink());
            }
        }

        static StubResult EmptyAppLink()
        {
            StubResult r = new StubResult(new Dictionary<string, object> { { "url", "" } });
            r.Url = "";
            return r;
        }

        static StubResult NotSignedIn()
        {
            const string message = "An active access token must be used: nobody is signed in.";
            StubResult r = new StubResult(new Dictionary<string, object> {
                { "error", new Dictionary<string, object> { { "message", message }, { "type", "OAuthException" }, { "code", 2500 } } } });
            r.Error = message;
            return r;
        }
    }
}
