// Stand-in for the Facebook SDK for Unity: delegates, access token and result types.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    /// <summary>The token of the signed-in user; null when nobody is signed in.</summary>
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; private set; }
        public string UserId { get; private set; }

        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }
    }

    public interface IResult
    {
        /// <summary>Null on success.</summary>
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        /// <summary>RawResult read as JSON (MiniJSON shapes); empty if it is not a JSON object.</summary>
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { UnityEngine.Texture Texture { get; } }
    public interface IAppLinkResult : IResult { string Url { get; } }
    public interface IAppRequestResult : IResult { string RequestID { get; } }

    internal class StubResult : ILoginResult, IGraphResult, IAppLinkResult, IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public AccessToken AccessToken { get; set; }
        public UnityEngine.Texture Texture { get; set; }
        public string Url { get; set; }
        public string RequestID { get; set; }

        internal StubResult(Dictionary<string, object> raw)
        {
            RawResult = MiniJSON.Json.Serialize(raw);
            ResultDictionary = MiniJSON.Json.Deserialize(RawResult) as Dictionary<string, object>;
        }
    }
}
