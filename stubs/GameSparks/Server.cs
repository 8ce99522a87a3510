// Stand-in for the GameSparks service: an in-process server whose whole state is one JSON file a person can edit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using Facebook.Unity;
using GameSparks.Api.Messages;
using UnityEngine;

namespace GameSparks.Core
{
    internal class GSServerState
    {
        public string version = "1.0";
        public string country = "US";
        public List<GSServerPlayer> players = new List<GSServerPlayer>();
    }

    internal class GSServerPlayer
    {
        public string id, displayName, userName, password, country;
        public long experience, matches;
        public long? bestScore;
        public bool online;
        public string fb;
        public List<string> friends = new List<string>();
        public List<GSServerMessage> messages = new List<GSServerMessage>();
    }

    internal class GSServerMessage
    {
        public string id, @class;
        public bool notification = true;
    }

    // Reads the state file at every request and writes it back when it changed. The session's player id
    // is kept in PlayerPrefs, so a session lasts from run to run.
    internal static class GSServer
    {
        const string SessionKey = "gamesparks.session";
        const string Board = "SCORE_LEADERBOARD";
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
            { IncludeFields = true, WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static GSServerState state;
        static bool changed;

        static string DataPath => Environment.GetEnvironmentVariable("GAMESPARKS_DATA") is string path && path != ""
            ? path : Path.Combine(Application.persistentDataPath, "gamesparks.json");

        static void Load()
        {
            changed = !File.Exists(DataPath);
            state = (changed ? null : JsonSerializer.Deserialize<GSServerState>(File.ReadAllText(DataPath), options)) ?? new GSServerState();
            state.players ??= new List<GSServerPlayer>();
            foreach (GSServerPlayer p in state.players)
            {
                p.friends ??= new List<string>();
                p.messages ??= new List<GSServerMessage>();
            }
        }

        static void SaveIfChanged()
        {
            if (changed)
            {
                string path = Path.GetFullPath(DataPath);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonSerializer.Serialize(state, options));
                changed = false;
            }
        }

        // A dictionary from alternating keys and values.
        static Dictionary<string, object> D(params object[] pairs)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                result[(string)pairs[i]] = pairs[i + 1];
            }
            return result;
        }

        static string NewId() => RandomNumberGenerator.GetHexString(24, true);
        static string SessionId => PlayerPrefs.GetString(SessionKey, string.Empty);
        static GSServerPlayer Find(string id) => state.players.FirstOrDefault(p => id != null && p.id == id);
        static string CountryOf(GSServerPlayer p) => p.country ?? state.country;
        static Dictionary<string, object> ExternalIds(GSServerPlayer p) => string.IsNullOrEmpty(p.fb) ? D() : D("FB", p.fb);

        // SCORE_LEADERBOARD: players with a best score, best first; ties keep the file's order.
        static List<GSServerPlayer> Leaders() =>
            state.players.Where(p => p.bestScore.HasValue).OrderByDescending(p => p.bestScore.Value).ToList();

        static void Notify(GSServerPlayer p, string messageClass)
        {
            p.messages.Add(new GSServerMessage { id = NewId(), @class = "." + messageClass });
            changed = true;
        }

        static void SetOnline(GSServerPlayer p, bool online)
        {
            changed |= p.online != online;
            p.online = online;
        }

        // For GS.Reconnect: the kept session's player id when that player exists (now online), else null.
        internal static string RestoreSession()
        {
            string id = null;
            Run(() =>
            {
                GSServerPlayer player = Find(SessionId);
                if (player != null)
                {
                    SetOnline(player, true);
                    id = player.id;
                }
                return null;
            });
            return id;
        }

        // Loads the state, runs the step and saves; returns the step's error, or an error when the file is unreadable.
        static object Run(Func<object> step)
        {
            try
            {
                Load();
                object error = step();
                SaveIfChanged();
                return error;
            }
            catch (Exception e) when (e is JsonException || e is IOException)
            {
                Debug.Log("Server data unreadable: " + e.Message);
                return D("server", "DATA_UNREADABLE");
            }
        }

        static void StartSession(GSServerPlayer player, Dictionary<string, object> reply, bool newPlayer)
        {
            GSServerPlayer previous = Find(SessionId);
            if (previous != null && previous != player)
            {
                SetOnline(previous, false);
            }
            SetOnline(player, true);
            PlayerPrefs.SetString(SessionKey, player.id);
            PlayerPrefs.Save();
            GS.Authenticated = true;
            AuthReply(player, reply, newPlayer);
        }

        static void AuthReply(GSServerPlayer p, Dictionary<string, object> reply, bool newPlayer)
        {
            reply["userId"] = p.id;
            reply["displayName"] = p.displayName;
            reply["newPlayer"] = newPlayer;
            reply["scriptData"] = D("Experience", p.experience, "ExternalIds", ExternalIds(p));
        }

        internal static GSObject Handle(GSData request)
        {
            string type = request.GetString("@class") ?? string.Empty;
            string name = type.EndsWith("Request") ? type.Substring(0, type.Length - 7) + "Response" : type;
            Dictionary<string, object> reply = D("@class", name);
            object error = GS.Available ? Run(() => Answer(type, request, reply)) : D("connection", "NOT_CONNECTED");
            return new GSObject(error == null ? reply : D("@class", name, "error", error));
        }

        // Fills the reply and returns null, or returns the error object.
        static object Answer(string type, GSData rq, Dictionary<string, object> reply)
        {
            string userName = rq.GetString("userName"), password = rq.GetString("password");
            Func<GSServerPlayer, bool> sameUser = p => string.Equals(p.userName, userName, StringComparison.OrdinalIgnoreCase);
            if (type == ".RegistrationRequest")
            {
                if (string.IsNullOrEmpty(userName) || state.players.Any(sameUser))
                {
                    return D("USERNAME", "TAKEN");
                }
                GSServerPlayer player = new GSServerPlayer
                {
                    id = NewId(), displayName = rq.GetString("displayName") ?? userName,
                    userName = userName, password = password, country = state.country
                };
                state.players.Add(player);
                changed = true;
                StartSession(player, reply, true);
                return null;
            }
            if (type == ".AuthenticationRequest")
            {
                GSServerPlayer player = state.players.FirstOrDefault(p => sameUser(p) && p.password != null && p.password == password);
                if (player == null)
                {
                    return D("DETAILS", "UNRECOGNISED");
                }
                StartSession(player, reply, false);
                return null;
            }

            GSServerPlayer me = GS.Authenticated ? Find(SessionId) : null;
            if (me == null)
            {
                return D("authentication", "NOTAUTHORIZED");
            }
            switch (type)
            {
                case ".ChangeUserDetailsRequest":
                    if (me.password != rq.GetString("oldPassword"))
                    {
                        return D("DETAILS", "UNRECOGNISED");
                    }
                    me.password = rq.GetString("newPassword") ?? me.password;
                    changed = true;
                    return null;
                case ".LogEventRequest":
                    return LogEvent(me, rq, reply);
                case ".LeaderboardDataRequest":
                case ".AroundMeLeaderboardRequest":
                    if (rq.GetString("leaderboardShortCode") != Board)
                    {
                        return D("leaderboardShortCode", "INVALID");
                    }
                    List<GSServerPlayer> leaders = Leaders();
                    int count = (int)Math.Clamp(rq.GetLong("entryCount") ?? leaders.Count, 0, leaders.Count);
                    int mine = type == ".AroundMeLeaderboardRequest" ? leaders.IndexOf(me) : -1;
                    // A window of that size holding the player, centred as far as the ends allow.
                    int start = mine < 0 ? 0 : Math.Clamp(mine - (count - 1) / 2, 0, leaders.Count - count);
                    reply["leaderboardShortCode"] = Board;
                    reply["data"] = leaders.Skip(start).Take(count).Select((p, i) => (object)D("userId", p.id,
                        "userName", p.displayName, "rank", (long)(start + i + 1), "country", CountryOf(p), "Score", p.bestScore.Value)).ToList();
                    return null;
                case ".ListMessageRequest":
                    List<object> list = new List<object>();
                    long most = rq.GetLong("entryCount") ?? long.MaxValue;
                    for (int i = me.messages.Count - 1; i >= 0 && list.Count < most; i--)
                    {
                        GSServerMessage m = me.messages[i];
                        list.Add(D("@class", m.@class, "messageId", m.id, "notification", m.notification));
                        changed |= m.notification;
                        m.notification = false;
                    }
                    reply["messageList"] = list;
                    return null;
                case ".FacebookConnectRequest":
                    // The token is only compared with the local Facebook SDK's current token,
                    // while the GameSparks service checks it with Facebook itself.
                    AccessToken token = AccessToken.CurrentAccessToken;
                    string tokenString = rq.GetString("accessToken");
                    if (token == null || string.IsNullOrEmpty(tokenString) || tokenString != token.TokenString)
                    {
                        return D("accessToken", "NOTAUTHORIZED");
                    }
                    changed |= me.fb != token.UserId;
                    me.fb = token.UserId;
                    AuthReply(me, reply, false);
                    return null;
            }
            return D("@class", "UNRECOGNISED");
        }

        static object LogEvent(GSServerPlayer me, GSData rq, Dictionary<string, object> reply)
        {
            Dictionary<string, object> data = D();
            // These event keys and their scriptData are built in here, whereas on GameSparks a
            // game's own Cloud Code scripts answer each LogEventRequest.
            switch (rq.GetString("eventKey"))
            {
                case "SYSTEM_INIT":
                    data["Player_Data"] = D("PlayerId", me.id, "Email", me.userName, "UserName", me.displayName,
                        "Experience", me.experience, "ExternalIds", ExternalIds(me));
                    data["System_Data"] = D("version", state.version);
                    break;
                case "PLAYER_BY_ID":
                    GSServerPlayer p = Find(rq.GetString("ID"));
                    if (p == null)
                    {
                        return D("ID", "NOT_FOUND");
                    }
                    data["Player_Data"] = D("UserName", p.displayName, "Email", p.userName, "Experience", p.experience,
                        "Matches", p.matches, "Rank", (long)(Leaders().IndexOf(p) + 1), "Score", p.bestScore ?? 0,
                        "Country", CountryOf(p), "IsOnline", p.online);
                    break;
                case "MATCH":
                    long? score = rq.GetLong("score");
                    if (!score.HasValue)
                    {
                        return D("score", "REQUIRED");
                    }
                    me.matches += 1;
                    me.experience += score.Value / 1000;
                    changed = true;
                    long? oldBest = me.bestScore;
                    if (!oldBest.HasValue || score.Value > oldBest.Value)
                    {
                        // Each player the new best passes on the board hears of it.
                        foreach (GSServerPlayer other in Leaders())
                        {
                            if (other != me && other.bestScore < score && (!oldBest.HasValue || other.bestScore >= oldBest))
                            {
                                Notify(other, nameof(GlobalRankChangedMessage));
                            }
                        }
                        me.bestScore = score;
                        Notify(me, nameof(NewHighScoreMessage));
                    }
                    break;
                case "FRIENDS_LIST":
                    data["Friends"] = me.friends.Select(Find).Where(f => f != null).Select(f => (object)D("PlayerId", f.id,
                        "DisplayName", f.displayName, "IsOnline", f.online, "Experience", f.experience)).ToList();
                    break;
                default:
                    return D("eventKey", "UNRECOGNISED");
            }
            reply["scriptData"] = data;
            return null;
        }
    }
}
