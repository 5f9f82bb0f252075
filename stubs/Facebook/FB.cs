// Stand-in for the Facebook SDK (Facebook.Unity): a sign-in stand-in. Nobody is logged in, so
// every call answers at once with a result whose Error says so.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface IAppLinkResult : IResult
    {
    }

    public interface IAccessTokenRefreshResult : IResult
    {
    }

    internal sealed class NotLoggedInResult : IAppLinkResult, IAccessTokenRefreshResult
    {
        public string Error
        {
            // The SDK sets Error only when a call fails; this result always carries one, so
            // callers checking Error never see success.
            get { return "Not logged in"; }
        }

        public string RawResult
        {
            get { return "{\"error\":\"" + Error + "\"}"; }
        }
    }

    public static class Constants
    {
        public static bool IsMobile
        {
            get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
        }
    }

    public static class FB
    {
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback?.Invoke(new NotLoggedInResult());
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                callback?.Invoke(new NotLoggedInResult());
            }

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                callback?.Invoke(new NotLoggedInResult());
            }
        }
    }
}
