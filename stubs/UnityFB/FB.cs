// Stand-in for the Facebook sign-in plug-in (UnityFB), in process: signs in against the made-up users of
// UnityFB/users.txt beside the assemblies, one user a line: id|name|email|password|friend ids (comma-separated).
// The signed-in user is kept in memory; "/me" and "/me/friends" answer JSON from that user's line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace UnityFB
{
    public enum FBLoginStatus { Unknown, NotAuthorized, Connected }

    public class FBResponse
    {
        public string error, result;
    }

    public class FBProfile
    {
        public string id, name;
        public FBProfile(string id, string name) { this.id = id; this.name = name; }
        public FBProfile(Hashtable data) : this(data["id"] as string, data["name"] as string) { }
    }

    public class FBFriends
    {
        readonly List<FBProfile> friends;
        public FBFriends(List<FBProfile> friends) { this.friends = friends; }
        public int GetFriendCount() { return friends.Count; }
        public FBProfile GetFriend(int index) { return friends[index]; }
    }

    public static class FB
    {
        static string[] user;

        static IEnumerable<string[]> Users()
        {
            return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "UnityFB", "users.txt")).Where(l => l.Trim() != "").Select(l => l.Split('|'));
        }

        public static FBLoginStatus GetLoginStatus() { return user != null ? FBLoginStatus.Connected : FBLoginStatus.Unknown; }
        public static void Connect(string appId, string permissions, Action<FBResponse> callback) { callback(new FBResponse()); }
        public static void Authorize(Action<FBResponse> callback) { callback(new FBResponse { error = user == null ? "Not logged in" : null }); }
        public static void Logout() { user = null; }

        public static void Login(string email, string password, Action<FBResponse> callback)
        {
            user = Users().FirstOrDefault(u => u[2] == email && u[3] == password && password != "");
            callback(new FBResponse { error = user == null ? "Wrong email or password" : null });
        }

        public static void API(string path, Action<FBResponse> callback)
        {
            object answer = null;
            if (user != null && path == "/me") answer = new { id = user[0], name = user[1], email = user[2] };
            if (user != null && path == "/me/friends")
                answer = new { data = Users().Where(u => user[4].Split(',').Contains(u[0])).Select(u => new { id = u[0], name = u[1] }).ToArray() };
            callback(answer != null ? new FBResponse { result = JsonMapper.ToJson(answer) }
                                    : new FBResponse { error = user == null ? "Not logged in" : "Unknown path " + path });
        }
    }

    public static class JsonSerializer
    {
        /// <summary>Parses JSON with LitJson into Hashtable, ArrayList, string, bool and numbers; null for bad input.</summary>
        public static object Decode(string json)
        {
            try { return Convert(JsonMapper.ToObject(json)); }
            catch (Exception) { return null; }
        }

        static object Convert(JsonData d)
        {
            if (d == null) return null;
            if (d.IsObject) { var h = new Hashtable(); foreach (string k in d.Keys) h[k] = Convert(d[k]); return h; }
            if (d.IsArray) { var a = new ArrayList(); foreach (JsonData e in d) a.Add(Convert(e)); return a; }
            if (d.IsString) return (string)d;
            if (d.IsBoolean) return (bool)d;
            if (d.IsInt) return (int)d;
            if (d.IsLong) return (long)d;
            return (double)d;
        }
    }
}
