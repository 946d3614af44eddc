// Stand-in for the game's web servers, reached through http_proxy and told apart by the request's host:
// challenges.example (the challenge API that MumAPI calls, over an in-memory store), config.example (the
// key=value file that WebConfig reads, test-config.txt beside this file) and my.mobfox.com (a plain ad page
// in the ad server's answer format). Bound to 127.0.0.1 only (run.sh passes --urls).
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();
var players = new HashSet<string>();
var challenges = new List<JsonObject>();
var gate = new object();

app.Run(async context =>
{
    var request = context.Request;
    string host = request.Host.Host, path = request.Path.Value ?? "";
    string body = await new StreamReader(request.Body).ReadToEndAsync();
    string answer;
    lock (gate) answer = host switch
    {
        "challenges.example" => ChallengeApi(path, body),
        "config.example" => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "test-config.txt")),
        "my.mobfox.com" => "<?xml version=\"1.0\"?><response type=\"htmlString\"><htmlString><![CDATA[<a href=\"http://example.com\">Stand-in ad: "
                           + (path.Contains("vrequest") ? "interstitial" : "banner") + "</a>]]></htmlString></response>",
        _ => null
    };
    if (answer == null) { context.Response.StatusCode = 404; return; }
    await context.Response.WriteAsync(answer);
});
app.Run();

string ChallengeApi(string path, string body)
{
    string[] parts = path.Trim('/').Split('/');   // api, area, action, id
    string action = string.Join('/', parts.Skip(1).Take(2)), id = parts.Length > 3 ? parts[3] : "";
    switch (action)
    {
        case "player/getbyfacebookid":
            players.Add(id);
            return new JsonObject { ["FacebookId"] = id }.ToJsonString();
        case "player/compare":
            var asked = JsonNode.Parse(body)?["FacebookUserIds"]?.AsArray().Select(n => n.ToString()) ?? [];
            return new JsonObject { ["FacebookUserIds"] = new JsonArray(asked.Where(players.Contains).Select(i => (JsonNode)i).ToArray()) }.ToJsonString();
        case "challenge/" or "challenge":
            var made = JsonNode.Parse(body).AsObject();
            made["Id"] = challenges.Count + 1;
            made["CreatedDate"] = DateTime.Now.ToString("s");
            challenges.Add(made);
            return made.ToJsonString();
        case "challenge/getchallenge":
            return Find(id)?.ToJsonString() ?? "{}";
        case "challenge/getchallengelist":
            return new JsonArray(challenges.Where(c => c["PlayerOneId"]?.ToString() == id || c["PlayerTwoId"]?.ToString() == id)
                                           .Select(c => c.DeepClone()).ToArray()).ToJsonString();
        case "challenge/updatechallenge":
            var stored = Find(id);
            if (stored == null) return "{}";
            var posted = JsonNode.Parse(body).AsObject();
            foreach (string field in new[] { "PlayerOneTime", "PlayerTwoTime", "PlayerOneAttempts", "PlayerTwoAttempts" })
                if (posted[field] != null && posted[field].ToString() != "0") stored[field] = posted[field].DeepClone();   // a 0 is the other player's unplayed slot
            return stored.ToJsonString();
    }
    return "{}";
}

JsonObject Find(string id) => challenges.FirstOrDefault(c => c["Id"]?.ToString() == id);
