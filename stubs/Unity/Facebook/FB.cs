// Stand-in for the Facebook SDK (Facebook.Unity), sign-in: Init answers initialized, nobody is ever signed in, and a
// log-in answers cancelled with an error; app events go nowhere.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn => false;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) =>
            callback?.Invoke(new LoginResult());

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) =>
            callback?.Invoke(new LoginResult());

        public static void LogOut() { }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) { }
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        private AccessToken() { }

        // Nobody is signed in.
        public static AccessToken CurrentAccessToken => null;

        public string TokenString { get; private set; }
        public System.DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
        public string UserId { get; private set; }
    }

    internal sealed class LoginResult : ILoginResult
    {
        public string Error => "Facebook sign-in is not available";
        public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object> { { "cancelled", true } };
        public string RawResult => "{\"cancelled\":true}";
        public bool Cancelled => true;
        public AccessToken AccessToken => null;
    }
}
