// Stand-in for the Facebook Unity SDK (FB, Facebook.HttpMethod, IFacebook.FBResult): login succeeds as a
// local player; Graph requests are answered from <persistentDataPath>/facebook.json, no file = no friends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Facebook;
using IFacebook;
using UnityEngine;

// facebook.json: {"me":{"id":"..","name":".."},"friends":[{"id":"..","name":".."}]}; without "me" (or
// without the file) the player is id "local_player", name "Player".
public static class FB
{
    public const string LocalPlayerId = "local_player";
    public const string LocalPlayerName = "Player";

    // The Graph side's app scores, by user id (what "{id}/scores" posts and reads).
    static Dictionary<string, int> scores = new Dictionary<string, int>();

    // The login is kept in the data folder, like the SDK's stored access token, so it lasts across
    // runs of the same data folder and a new folder starts logged out.
    static string sessionPath { get { return Path.Combine(Application.persistentDataPath, "facebook_session.txt"); } }
    static string dataPath { get { return Path.Combine(Application.persistentDataPath, "facebook.json"); } }

    public static bool IsLoggedIn { get { return File.Exists(sessionPath); } }

    public static string UserId { get { return IsLoggedIn ? File.ReadAllText(sessionPath).Trim() : string.Empty; } }

    public static void Init(Action onInitComplete)
    {
        Debug.Log("[Facebook] init, logged in: " + IsLoggedIn);
        // onInitComplete runs before Init returns, where the SDK calls it later, once its set-up
        // is done.
        onInitComplete();
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        Dictionary<string, object> me = readUsers()[0];
        string id = (string)me["id"];
        File.WriteAllText(sessionPath, id);
        Debug.Log("[Facebook] login (" + scope + ") as " + id);
        if (callback != null)
        {
            callback(new FBResult(JsonSerializer.Serialize(me), null, null));
        }
    }

    public static void Logout()
    {
        if (File.Exists(sessionPath))
        {
            File.Delete(sessionPath);
        }
        Debug.Log("[Facebook] logout");
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        FBResult result = answer(query, method, formData);
        Debug.Log("[Facebook] " + method + " " + query + " -> " + (result.Error != null ? "error: " + result.Error : result.Text));
        // The callback also runs before API returns, unlike the SDK, whose answer comes after the
        // network request.
        callback(result);
    }

    static FBResult answer(string query, HttpMethod method, Dictionary<string, string> formData)
    {
        string path = query.Split('?')[0].Trim('/');
        string[] parts = path.Split('/');
        string id = parts[0] == "me" ? UserId : parts[0];
        string edge = parts.Length > 1 ? parts[1] : string.Empty;

        // Profile pictures are public; any user's is a blank picture.
        if (edge == "picture" && method == HttpMethod.GET)
        {
            Texture2D picture = new Texture2D(200, 200);
            picture.name = id + "/picture";
            return new FBResult(string.Empty, null, picture);
        }
        if (!IsLoggedIn)
        {
            return new FBResult(null, "not logged in", null);
        }

        List<Dictionary<string, object>> users = readUsers();
        Dictionary<string, object> user = users.Find(u => (string)u["id"] == id);
        if (user == null)
        {
            return new FBResult(null, "unknown user " + id, null);
        }

        if (edge == string.Empty && method == HttpMethod.GET)
        {
            return new FBResult(JsonSerializer.Serialize(user), null, null);
        }
        if (edge == "friends" && method == HttpMethod.GET && id == UserId)
        {
            Dictionary<string, object> friends = new Dictionary<string, object>();
            friends["data"] = users.GetRange(1, users.Count - 1);
            return new FBResult(JsonSerializer.Serialize(friends), null, null);
        }
        if (edge == "scores" && method == HttpMethod.GET)
        {
            List<object> data = new List<object>();
            if (scores.ContainsKey(id))
            {
                Dictionary<string, object> entry = new Dictionary<string, object>();
                entry["score"] = scores[id];
                entry["user"] = user;
                data.Add(entry);
            }
            Dictionary<string, object> reply = new Dictionary<string, object>();
            reply["data"] = data;
            return new FBResult(JsonSerializer.Serialize(reply), null, null);
        }
        if (edge == "scores" && method == HttpMethod.POST && id == UserId)
        {
            int score;
            if (formData == null || !formData.ContainsKey("score") || !int.TryParse(formData["score"], out score))
            {
                return new FBResult(null, "no score given", null);
            }
            // The score is kept only in memory, so each run starts with none, unlike the Graph
            // API, which keeps scores on its server.
            scores[id] = score;
            return new FBResult("true", null, null);
        }
        return new FBResult(null, "unsupported request " + method + " " + query, null);
    }

    // The player first, then the friends: from facebook.json, or the local player alone without it.
    static List<Dictionary<string, object>> readUsers()
    {
        List<Dictionary<string, object>> users = new List<Dictionary<string, object>>();
        Dictionary<string, object> me = new Dictionary<string, object>();
        me["id"] = LocalPlayerId;
        me["name"] = LocalPlayerName;
        users.Add(me);
        if (!File.Exists(dataPath))
        {
            return users;
        }
        using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(dataPath)))
        {
            JsonElement root = document.RootElement;
            JsonElement element;
            if (root.TryGetProperty("me", out element))
            {
                users[0] = readUser(element);
            }
            if (root.TryGetProperty("friends", out element))
            {
                foreach (JsonElement friend in element.EnumerateArray())
                {
                    users.Add(readUser(friend));
                }
            }
        }
        return users;
    }

    static Dictionary<string, object> readUser(JsonElement element)
    {
        Dictionary<string, object> user = new Dictionary<string, object>();
        user["id"] = element.GetProperty("id").ToString();
        JsonElement name;
        user["name"] = element.TryGetProperty("name", out name) ? name.GetString() : string.Empty;
        return user;
    }
}

namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        POST
    }
}

namespace IFacebook
{
    public delegate void FacebookDelegate(FBResult result);

    // A Graph answer: Text on success, Error on failure, Texture for a picture.
    public class FBResult
    {
        public string Text;
        public string Error;
        public Texture2D Texture;

        public FBResult(string text, string error, Texture2D texture)
        {
            Text = text;
            Error = error;
            Texture = texture;
        }
    }
}
