// Stand-in for the Facebook SDK (Facebook.Unity): sign-in is not rebuilt. Init completes at once and calls
// back, the app link result is empty, and a login is never granted (IsLoggedIn stays false).
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        public static string AppId { get { return string.Empty; } }
        public static string GraphApiVersion { get { return string.Empty; } }
        public static bool IsLoggedIn { get { return false; } }

        public static void Init(Action onInitComplete, Action<bool> onHideUnity) { onInitComplete(); }
        public static void GetAppLink(Action<AppLinkResult> callback) { callback(new AppLinkResult()); }
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<LoginResult> callback) { callback(new LoginResult()); }
    }

    public class AppLinkResult
    {
        public string RawResult = string.Empty;
        public string Url = string.Empty;
    }

    public class LoginResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken;
        public string UserId;
    }
}
