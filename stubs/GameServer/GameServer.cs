/*
 * Stand-in for the game's server (not a rebuild): serves the paths the game posts on 127.0.0.1,
 * port from the command line, and answers {"code":0,"msg":"","data":{...}} from the request and
 * each player's state, keyed by the token header.
 */
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

/// <summary>
/// Answers each POST on a background thread, one request at a time under a lock, from state kept
/// per token. The online count resets each day, sign-in succeeds once a day, and each reward pos
/// can be claimed only once ever, with rewardad paying twice Reward. ad/callback counts videos and
/// pays by pos, or 10 for any other pos.
/// </summary>
public class GameServer
{
    public const int OnlineDayTimes = 5, Reward = 100, AdRate = 2;
    static readonly Dictionary<string, int> VideoRewards = new() { ["onlinereward"] = 20, ["login"] = 30, ["windfall"] = 50, ["bubble"] = 30, ["surprise"] = 40 };

    class PlayerState
    {
        public DateTime day, signDay;
        public int signDays, online, videos;
        public HashSet<string> claimed = new();
    }

    readonly Dictionary<string, PlayerState> players = new();

    public static void Main(string[] args) => Start(int.Parse(args[0])).Join();

    public static Thread Start(int port)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        GameServer server = new GameServer();
        Thread thread = new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                JsonObject answer;
                lock (server) answer = server.Answer(ctx.Request.Url!.AbsolutePath.Trim('/'), ctx.Request.Headers["token"] ?? "", body);
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes);
                ctx.Response.Close();
            }
        }) { IsBackground = true };
        thread.Start();
        return thread;
    }

    public JsonObject Answer(string path, string token, string body)
    {
        JsonObject request = string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body) as JsonObject ?? new JsonObject();
        string? pos = request["pos"]?.ToString();
        if (!players.TryGetValue(token, out PlayerState? p)) players[token] = p = new PlayerState();
        if (p.day != DateTime.Today)
        {
            p.day = DateTime.Today;
            p.online = 0;
        }
        switch (path)
        {
            case "game/egg/signin":
                if (p.signDay == DateTime.Today) return Answer(1, "今日已签到");
                p.signDay = DateTime.Today;
                return Answer(0, "", new JsonObject { ["sign_days"] = ++p.signDays });
            case "game/egg/online":
                if (p.online >= OnlineDayTimes) return Answer(2, "在线奖励今日已领完");
                return Answer(0, "", new JsonObject { ["used_times"] = ++p.online, ["day_times"] = OnlineDayTimes });
            case "reward":
            case "rewardad":
                if (pos == null) return Answer(3, "缺少pos");
                if (!p.claimed.Add(pos)) return Answer(4, "奖励已领取");
                return Answer(0, "", new JsonObject { ["reward"] = path == "rewardad" ? Reward * AdRate : Reward });
            case "ad/callback":
                p.videos++;
                return Answer(0, "", new JsonObject { ["reward"] = pos != null && VideoRewards.TryGetValue(pos, out int r) ? r : 10, ["video_times"] = p.videos });
            default:
                return Answer(404, "unknown path " + path);
        }
    }

    static JsonObject Answer(int code, string msg, JsonObject? data = null) => new() { ["code"] = code, ["msg"] = msg, ["data"] = data ?? new JsonObject() };
}
