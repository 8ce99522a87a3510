// Stand-in for the GameSparks SDK: the request classes the game sends; each setter writes into the request data.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
    {
        public AuthenticationRequest() : base("AuthenticationRequest") { }
        public AuthenticationRequest SetUserName(string userName) => Set("userName", userName);
        public AuthenticationRequest SetPassword(string password) => Set("password", password);
    }

    public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
    {
        public RegistrationRequest() : base("RegistrationRequest") { }
        public RegistrationRequest SetDisplayName(string displayName) => Set("displayName", displayName);
        public RegistrationRequest SetUserName(string userName) => Set("userName", userName);
        public RegistrationRequest SetPassword(string password) => Set("password", password);
    }

    public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
    {
        public ChangeUserDetailsRequest() : base("ChangeUserDetailsRequest") { }
        public ChangeUserDetailsRequest SetOldPassword(string oldPassword) => Set("oldPassword", oldPassword);
        public ChangeUserDetailsRequest SetNewPassword(string newPassword) => Set("newPassword", newPassword);
    }

    /// <summary>
    /// Event attributes are plain keys of the request data, next to "eventKey".
    /// </summary>
    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest() : base("LogEventRequest") { }
        public LogEventRequest SetEventKey(string eventKey) => Set("eventKey", eventKey);
        public LogEventRequest SetEventAttribute(string key, string value) => Set(key, value);
        public LogEventRequest SetEventAttribute(string key, long value) => Set(key, value);
        public LogEventRequest SetEventAttribute(string key, GSData value) => Set(key, value);
    }

    public class ListMessageRequest : GSTypedRequest<ListMessageRequest, ListMessageResponse>
    {
        public ListMessageRequest() : base("ListMessageRequest") { }
        public ListMessageRequest SetEntryCount(long entryCount) => Set("entryCount", entryCount);
    }

    public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
    {
        public LeaderboardDataRequest() : base("LeaderboardDataRequest") { }
        public LeaderboardDataRequest SetLeaderboardShortCode(string shortCode) => Set("leaderboardShortCode", shortCode);
        public LeaderboardDataRequest SetEntryCount(long entryCount) => Set("entryCount", entryCount);
    }

    public class AroundMeLeaderboardRequest : GSTypedRequest<AroundMeLeaderboardRequest, AroundMeLeaderboardResponse>
    {
        public AroundMeLeaderboardRequest() : base("AroundMeLeaderboardRequest") { }
        public AroundMeLeaderboardRequest SetLeaderboardShortCode(string shortCode) => Set("leaderboardShortCode", shortCode);
        public AroundMeLeaderboardRequest SetEntryCount(long entryCount) => Set("entryCount", entryCount);
    }

    public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, FacebookConnectResponse>
    {
        public FacebookConnectRequest() : base("FacebookConnectRequest") { }
        public FacebookConnectRequest SetAccessToken(string accessToken) => Set("accessToken", accessToken);
        public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool value) => Set("doNotLinkToCurrentPlayer", value);
        public FacebookConnectRequest SetSyncDisplayName(bool value) => Set("syncDisplayName", value);
    }
}
