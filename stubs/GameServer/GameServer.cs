// Stand-in of the game's server. `dotnet run --project stubs/GameServer` listens on 127.0.0.1:4001;
// the game names http://game-server.example:4001/ and the standard http_proxy=http://127.0.0.1:4001
// points it here. Players are kept in memory; every answer is computed from the requests:
// login, new_score, friend_rank_list, bind_visitor, energy_gift, get_energy_gift, Upload, Load,
// discount (GAME_DISCOUNTS: one per store pack, 100 = none) and adv (GAME_ADV: "inerType,inerTotal").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public class Player
{
    public string Uid;
    public string Account;
    public string Name;
    public string Img;
    public int[] Scores = new int[3];
    public string Data;
    public long DataTime;
    public List<string> Gifts = new List<string>();
}

public class ServerState
{
    public readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();
    public int[] Discounts = Parse(Environment.GetEnvironmentVariable("GAME_DISCOUNTS"), new[] { 100, 100, 100, 100, 100, 100 });
    public int[] Ads = Parse(Environment.GetEnvironmentVariable("GAME_ADV"), new[] { 1, 15 });
    int nextUid = 1000;

    static int[] Parse(string text, int[] fallback)
    {
        return string.IsNullOrEmpty(text) ? fallback : text.Split(',').Select(int.Parse).ToArray();
    }

    public Player ByUid(string uid) { return Players.Values.FirstOrDefault(p => p.Uid == uid); }
    public string NewUid() { return (++nextUid).ToString(); }
}

public static class GameServerApp
{
    static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Main(string[] args)
    {
        Create("http://127.0.0.1:4001", new ServerState()).Run();
    }

    static IResult Json(object value) { return Results.Text(JsonSerializer.Serialize(value, Options), "application/json"); }
    static object Code(int errcode) { return new Dictionary<string, object> { { "errcode", errcode } }; }

    public static WebApplication Create(string url, ServerState state)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.Urls.Add(url);
        Dictionary<string, Player> players = state.Players;

        app.MapGet("/login", (HttpRequest r) =>
        {
            string account = r.Query["account"];
            if (string.IsNullOrEmpty(account)) return Json(Code(1));
            if (!players.TryGetValue(account, out Player p))
                players[account] = p = new Player { Uid = state.NewUid(), Account = account };
            p.Name = string.IsNullOrEmpty(r.Query["nick"]) ? "Guest " + p.Uid : (string)r.Query["nick"];
            p.Img = r.Query["img"];
            return Json(new Dictionary<string, object>
            {
                { "errcode", 0 },
                { "data", new Dictionary<string, object> { { "Uid", p.Uid }, { "last_update_time", p.DataTime }, { "score_0", p.Scores[0] }, { "score_1", p.Scores[1] }, { "score_2", p.Scores[2] } } },
            });
        });

        app.MapGet("/new_score", (HttpRequest r) =>
        {
            if (!players.TryGetValue(r.Query["account"].ToString(), out Player p)) return Json(Code(1));
            int type = int.Parse(r.Query["type"]);
            p.Scores[type] = Math.Max(p.Scores[type], int.Parse(r.Query["score"]));
            return Json(Code(0));
        });

        app.MapGet("/friend_rank_list", (HttpRequest r) =>
        {
            if (!players.TryGetValue(r.Query["account"].ToString(), out Player self)) return Json(Code(1));
            int type = int.Parse(r.Query["type"]);
            var ids = new HashSet<string>();
            using (JsonDocument lst = JsonDocument.Parse(r.Query["lst"].ToString()))
                foreach (JsonElement id in lst.RootElement.GetProperty("ids").EnumerateArray()) ids.Add(id.GetString());
            List<Player> board = players.Values.Where(p => p == self || ids.Contains(p.Account)).OrderByDescending(p => p.Scores[type]).ToList();
            var data = board.Select((p, i) => new Dictionary<string, object> { { "Uid", p.Uid }, { "name", p.Name }, { "score", p.Scores[type] }, { "img", p.Img ?? "" }, { "rank", i + 1 } });
            return Json(new Dictionary<string, object> { { "errcode", 0 }, { "data", data }, { "self", new Dictionary<string, object> { { "rank", board.IndexOf(self) + 1 } } } });
        });

        app.MapGet("/bind_visitor", (HttpRequest r) =>
        {
            string account = r.Query["account"];
            if (players.ContainsKey(account)) return Json(Code(1));
            if (!players.Remove(r.Query["mac"].ToString(), out Player p)) return Json(Code(2));
            p.Account = account;
            p.Name = r.Query["nick"];
            p.Img = r.Query["img"];
            players[account] = p;
            return Json(Code(0));
        });

        app.MapGet("/energy_gift", (HttpRequest r) =>
        {
            Player to = state.ByUid(r.Query["acc_to"]);
            if (to == null) return Json(Code(1));
            to.Gifts.Add(r.Query["acc_from"]);
            return Json(Code(0));
        });

        app.MapGet("/get_energy_gift", (HttpRequest r) =>
        {
            Player p = state.ByUid(r.Query["Uid"]);
            if (p == null) return Json(Code(1));
            var data = p.Gifts.Select(g => new Dictionary<string, object> { { "acc_from", g } }).ToList();
            p.Gifts.Clear();
            return Json(new Dictionary<string, object> { { "errcode", 0 }, { "data", data } });
        });

        app.MapGet("/Upload", (HttpRequest r) =>
        {
            Player p = state.ByUid(r.Query["Uid"]);
            if (p == null) return Json(Code(1));
            p.Data = r.Query["data"];
            p.DataTime = long.Parse(r.Query["time"]);
            return Json(Code(0));
        });

        app.MapGet("/Load", (HttpRequest r) =>
        {
            Player p = state.ByUid(r.Query["Uid"]);
            if (p == null || p.Data == null) return Json(Code(1));
            return Json(new Dictionary<string, object> { { "errcode", 0 }, { "data", p.Data } });
        });

        app.MapGet("/discount", () => Json(new Dictionary<string, object> { { "discounts", "[" + string.Join(",", state.Discounts) + "]" } }));

        app.MapGet("/adv", () => Json(new Dictionary<string, object> { { "inerType", state.Ads[0] }, { "inerTotal", state.Ads[1] } }));
        return app;
    }
}
