// Stand-in for the GameSparks SDK: the response classes (views over the reply data) and the message types.
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data) { }
        public string UserId => response.GetString("userId");
        public string DisplayName => response.GetString("displayName");
    }

    public class RegistrationResponse : GSTypedResponse
    {
        public RegistrationResponse(GSData data) : base(data) { }
        public string UserId => response.GetString("userId");
        public string DisplayName => response.GetString("displayName");
    }

    public class FacebookConnectResponse : GSTypedResponse
    {
        public FacebookConnectResponse(GSData data) : base(data) { }
        public string UserId => response.GetString("userId");
        public string DisplayName => response.GetString("displayName");
        public bool ReEstablishSession => response.GetBoolean("reEstablishSession") ?? false;
    }

    public class ChangeUserDetailsResponse : GSTypedResponse
    {
        public ChangeUserDetailsResponse(GSData data) : base(data) { }
    }

    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data) { }
    }

    public class LogChallengeEventResponse : GSTypedResponse
    {
        public LogChallengeEventResponse(GSData data) : base(data) { }
    }

    public class ListMessageResponse : GSTypedResponse
    {
        public ListMessageResponse(GSData data) : base(data) { }
    }

    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData data) : base(data) { }

        public GSEnumerable<_LeaderboardData> Data => new GSEnumerable<_LeaderboardData>(
            (response.GetGSDataList("data") ?? new List<GSData>()).Select(e => e == null ? null : new _LeaderboardData(e)));

        /// <summary>
        /// One leaderboard entry; JSONData holds all its fields, "Score" among them.
        /// </summary>
        public class _LeaderboardData : GSData
        {
            public _LeaderboardData(GSData data) : base(data.BaseData) { }
            public string UserId => GetString("userId");
            public string UserName => GetString("userName");
            public long? Rank => GetLong("rank");
            public string Country => GetString("country");
            public IDictionary<string, object> JSONData => BaseData;
        }
    }

    /// <summary>
    /// Same shape as LeaderboardDataResponse, so its _LeaderboardData is the same entry type.
    /// </summary>
    public class AroundMeLeaderboardResponse : LeaderboardDataResponse
    {
        public AroundMeLeaderboardResponse(GSData data) : base(data) { }
    }
}

namespace GameSparks.Api.Messages
{
    /// <summary>
    /// The messages the server leaves for a player; a message list names them in "@class".
    /// </summary>
    public class NewHighScoreMessage { }

    public class GlobalRankChangedMessage { }
}
