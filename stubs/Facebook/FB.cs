// Stand-in for the Facebook SDK: a plain sign-in for one stand-in user; invites always succeed.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.Json;

namespace Facebook.Unity
{
    public interface IFacebookCallbackHandler
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = new List<string>(permissions ?? new string[0]);
        }

        public static AccessToken CurrentAccessToken { get; set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public ICollection<string> Permissions { get; private set; }
    }

    internal class FBResult : IResult, ILoginResult, IAppInviteResult
    {
        public FBResult(Dictionary<string, object> result, AccessToken token, string error)
        {
            ResultDictionary = result;
            RawResult = JsonSerializer.Serialize(result);
            AccessToken = token;
            Error = error;
        }

        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        /// <summary>
        /// Always false here, since no login dialog can be cancelled.
        /// </summary>
        public bool Cancelled { get { return false; } }
        public AccessToken AccessToken { get; private set; }
    }

    public static class FB
    {
        public const string StandInUserId = "100000000000001";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// Empty here; the SDK's ActivateApp logs an app activation event.
        /// </summary>
        public static void ActivateApp()
        {
        }

        /// <summary>
        /// Logs the stand-in user in with a fresh token holding the asked permissions.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            FBResult result;
            if (!IsInitialized)
            {
                result = new FBResult(new Dictionary<string, object> { { "error", "not initialized" } }, null, "not initialized");
            }
            else
            {
                // No dialog is shown: the fixed user is signed in at once with a random token,
                // where the SDK asks the person to log in and may be refused.
                AccessToken token = new AccessToken(RandomNumberGenerator.GetHexString(48, true), StandInUserId, permissions);
                AccessToken.CurrentAccessToken = token;
                result = new FBResult(new Dictionary<string, object>
                {
                    { "access_token", token.TokenString },
                    { "user_id", token.UserId },
                    { "permissions", string.Join(",", token.Permissions) }
                }, token, null);
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// Host-facing: logs out and un-initializes, as a fresh start of the game.
        /// </summary>
        public static void Reset()
        {
            AccessToken.CurrentAccessToken = null;
            IsInitialized = false;
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                // Reports a completed invite without showing anything, where the SDK shows an
                // invite dialog.
                FBResult result = new FBResult(new Dictionary<string, object>
                {
                    { "app_link_url", appLinkUrl == null ? null : appLinkUrl.ToString() },
                    { "did_complete", true }
                }, null, null);
                if (callback != null)
                {
                    callback(result);
                }
            }
        }
    }
}
