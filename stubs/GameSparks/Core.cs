// Stand-in for the GameSparks SDK: the core types (connection state, data wrappers, typed requests and responses).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameSparks.Core
{
    // Connection state: the host calls Reconnect when the game starts and Disconnect before a fresh start.
    public static class GS
    {
        public static bool Available { get; private set; }
        public static bool Authenticated { get; internal set; }
        public static Action<string> GameSparksAuthenticated;

        // Connects (nothing happens when already connected); a kept session authenticates and is announced.
        public static void Reconnect()
        {
            if (Available)
            {
                return;
            }
            Available = true;
            string playerId = GSServer.RestoreSession();
            if (playerId != null)
            {
                Authenticated = true;
                if (GameSparksAuthenticated != null)
                {
                    GameSparksAuthenticated(playerId);
                }
            }
        }

        public static void Disconnect()
        {
            Available = false;
            Authenticated = false;
            GameSparksAuthenticated = null;
        }
    }

    // A JSON object of plain values: string, long, double, bool, null, dictionaries and lists.
    public class GSData
    {
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        protected IDictionary<string, object> data;

        public GSData() : this(null) { }

        public GSData(IDictionary<string, object> data)
        {
            this.data = data ?? new Dictionary<string, object>();
        }

        public IDictionary<string, object> BaseData => data;
        public bool ContainsKey(string key) => data.ContainsKey(key);
        public string JSON => JsonSerializer.Serialize<object>(data, json);
        public override string ToString() => JSON;

        object Get(string key)
        {
            object value;
            return key != null && data.TryGetValue(key, out value) ? value : null;
        }

        static bool IsNumber(object value) => value is IConvertible && !(value is string || value is bool || value is char);

        static GSData Wrap(object value)
        {
            IDictionary<string, object> dictionary = value as IDictionary<string, object>;
            return value as GSData ?? (dictionary != null ? new GSData(dictionary) : null);
        }

        public string GetString(string key) => Get(key) as string;
        public bool? GetBoolean(string key) => Get(key) as bool?;
        public long? GetLong(string key) => IsNumber(Get(key)) ? Convert.ToInt64(Get(key), CultureInfo.InvariantCulture) : (long?)null;
        public int? GetInt(string key) => (int?)GetLong(key);
        public GSData GetGSData(string key) => Wrap(Get(key));

        public List<GSData> GetGSDataList(string key)
        {
            IEnumerable<object> list = Get(key) as IEnumerable<object>;
            return list == null ? null : list.Select(Wrap).ToList();
        }
    }

    // A reply from the server.
    public class GSObject : GSData
    {
        public GSObject(IDictionary<string, object> data) : base(data) { }
    }

    // Data being built for a request; every Add returns this object so calls can chain.
    public class GSRequestData : GSData
    {
        public GSRequestData() { }

        GSRequestData Put(string key, object value)
        {
            data[key] = value;
            return this;
        }

        public GSRequestData AddString(string key, string value) => Put(key, value);
        public GSRequestData AddNumber(string key, long value) => Put(key, value);
        public GSRequestData AddObject(string key, GSData value) => Put(key, value == null ? null : value.BaseData);
    }

    public class GSEnumerable<T> : List<T>
    {
        public GSEnumerable(IEnumerable<T> items) : base(items) { }
    }

    public class GSTypedResponse
    {
        protected GSData response;

        public GSTypedResponse(GSData response)
        {
            this.response = response ?? new GSData();
        }

        public bool HasErrors => response.ContainsKey("error");
        public GSData Errors => response.GetGSData("error");
        public GSData ScriptData => response.GetGSData("scriptData");
        public string JSONString => response.JSON;
        public IDictionary<string, object> BaseData => response.BaseData;
    }

    // A request whose Send answers at once: the callback runs inside Send.
    public class GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse
    {
        protected GSRequestData request;

        public GSTypedRequest(string requestType)
        {
            request = new GSRequestData().AddString("@class", "." + requestType);
        }

        // For the setters: stores the value under the key (GSData as its dictionary) and returns this request.
        protected TRequest Set(string key, object value)
        {
            request.BaseData[key] = value is GSData ? ((GSData)value).BaseData : value;
            return (TRequest)(object)this;
        }

        protected virtual GSTypedResponse BuildResponse(GSObject response)
        {
            return (GSTypedResponse)Activator.CreateInstance(typeof(TResponse), new object[] { response });
        }

        public void Send(Action<TResponse> callback)
        {
            TResponse response = (TResponse)BuildResponse(GSServer.Handle(request));
            if (callback != null)
            {
                callback(response);
            }
        }
    }
}
