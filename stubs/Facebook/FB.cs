// Stand-in for the Facebook SDK (not the SDK, and no network): a local account kept in memory,
// whose friends and refusal are set by whoever drives the run. Answers come on a later frame, as
// the network's would. Request paths and reply fields are the game's own encoded literals.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public FBResult(string text, string error) { Text = text; Error = error; }
    public string Text { get; }
    public string Error { get; }
}

public class FBAppRequestsFilterGroup
{
    public string Name;
    public List<string> User_ids;
    public FBAppRequestsFilterGroup(string name, List<string> user_ids) { Name = name; User_ids = user_ids; }
}

public static class FB
{
    /// <summary>The account's friends, by name; each one's id is its place in the list, from 1.</summary>
    public static string[] friends = new string[0];
    /// <summary>When set, the account declines logins and requests.</summary>
    public static bool decline;
    /// <summary>What was posted to photos or feed, in order.</summary>
    public static readonly List<object> posts = new List<object>();
    /// <summary>Whom each app request that went out was sent to, in order.</summary>
    public static readonly List<string[]> requests = new List<string[]>();
    /// <summary>When set, API requests fail, as they would with no network.</summary>
    public static bool offline;
    static HashSet<string> granted = new HashSet<string>();
    static int lastId;

    public static bool IsLoggedIn { get; private set; }

    static string Key(string encoded) => EncryptManager.getInstance().decode(encoded);
    static void Answer(FacebookDelegate callback, object reply, string error = null) =>
        Engine.Later(() => callback?.Invoke(new FBResult(reply == null ? "" : JsonSerializer.Serialize(reply), error)));
    static Dictionary<string, object> Reply(params (string key, object value)[] fields) => fields.ToDictionary(f => Key(f.key), f => f.value);

    public static void Init(Action onInitComplete) => Engine.Later(onInitComplete);

    public static void Login(string scope, FacebookDelegate callback)
    {
        if (!decline)
        {
            IsLoggedIn = true;
            granted.UnionWith(scope.Split(',', StringSplitOptions.RemoveEmptyEntries));
        }
        Answer(callback, IsLoggedIn ? Reply(("Bg4ZAw==", granted.ToList())) : null, IsLoggedIn ? null : "login declined");
    }

    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, WWWForm formData = null) => Api(query, method, callback, formData);
    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData) => Api(query, method, callback, formData);

    static void Api(string query, Facebook.HttpMethod method, FacebookDelegate callback, object form)
    {
        if (offline) Answer(callback, null, "no network");
        else if (!IsLoggedIn) Answer(callback, null, "not logged in");
        else if (query == Key("TQIITRUXHwwHERwEDQsB"))
            Answer(callback, Reply(("Bg4ZAw==", granted.ToList())));
        else if (query.EndsWith(Key("TQIITQwcGwgaAw0BBzoUHwgLDAse")) && method == Facebook.HttpMethod.GET)
            Answer(callback, Reply(("Bg4ZAw==", friends.Select((name, k) => Reply(("Cws=", (k + 1).ToString()), ("DA4ABw==", name),
                ("EgYOFhAACA==", Reply(("Bg4ZAw==", Reply(("Fx0B", "img/" + (k + 1)))))))).ToList())));
        else if (method == Facebook.HttpMethod.POST && (query == Key("TQIITRUaAhUBEQ==") || query == Key("TQIITQMXCAU=")))
        {
            posts.Add(form);
            string id = (++lastId).ToString();
            Answer(callback, query == Key("TQIITQMXCAU=") ? Reply(("Cws=", id)) : Reply(("Cws=", id), ("EgAeFjobCQ==", id)));
        }
        else Answer(callback, null, "unknown query");
    }

    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
        int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        if (!IsLoggedIn) Answer(callback, null, "not logged in");
        else if (decline) Answer(callback, Reply(("AQ4DAQAeAQQK", true)));
        else
        {
            requests.Add(to);
            Answer(callback, Reply(("EAocFwABGQ==", (++lastId).ToString()),
                ("FgA=", to ?? friends.Select((name, k) => (k + 1).ToString()).ToArray())));
        }
    }
}

namespace Facebook
{
    public enum HttpMethod { GET, POST }
}

namespace Facebook.MiniJSON
{
    /// <summary>Hands the parsing to System.Text.Json and gives back dictionaries, lists, strings,
    /// numbers and bools.</summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) return Value(doc.RootElement);
        }

        static object Value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
