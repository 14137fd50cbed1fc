// Stand-in for the game's leaderboard web server (its PHP pages), on this machine: not the game's server, a plain
// HTTP server that keeps its users in memory while it runs. It answers by the last segment of the path, so the
// scripts' own paths (such as /_db/leaderboard.php) reach it through the GAME_SERVER setting.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

/// <summary>
/// insert_leaderboard.php adds a user ("0"), or answers "name_already_exists"; leaderboard.php lists the users best
/// distance first as "username:NAME|bestdistance:N;" each; update_leaderboard.php sets the name and distance of the
/// rows whose field equals the condition; connection.php answers that the server is up.
/// </summary>
public sealed class LeaderboardServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly List<Dictionary<string, string>> users = new List<Dictionary<string, string>>();

    /// <summary>Serves on the port of the LEADERBOARD_PORT setting (8088 by default) until stopped.</summary>
    public static void Main()
    {
        string setting = Environment.GetEnvironmentVariable("LEADERBOARD_PORT");
        int port = string.IsNullOrEmpty(setting) ? 8088 : int.Parse(setting);
        using var server = new LeaderboardServer(port);
        Console.WriteLine("Leaderboard server on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts serving on 127.0.0.1 at the port; Dispose stops it.</summary>
    public LeaderboardServer(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        _ = Serve();
    }

    public void Dispose() => listener.Close();

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) when (!listener.IsListening) { return; }
            Answer(context);
        }
    }

    void Answer(HttpListenerContext context)
    {
        var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        string answer;
        lock (users)
        {
            answer = context.Request.Url.Segments.Last() switch
            {
                "insert_leaderboard.php" => Insert(form),
                "leaderboard.php" => List(),
                "update_leaderboard.php" => Update(form),
                "connection.php" => "connected",
                _ => null,
            };
        }
        var response = context.Response;
        if (answer == null) response.StatusCode = 404;
        response.OutputStream.Write(Encoding.UTF8.GetBytes(answer ?? "not found"));
        response.Close();
    }

    string Insert(NameValueCollection form)
    {
        if (users.Any(u => u["username"] == form["addusername"])) return "name_already_exists";
        users.Add(new Dictionary<string, string>
        {
            ["userid"] = form["adduserid"],
            ["username"] = form["addusername"],
            ["bestdistance"] = form["adddistance"],
        });
        return "0";
    }

    string List() => string.Concat(users.OrderByDescending(u => int.Parse(u["bestdistance"]))
        .Select(u => "username:" + u["username"] + "|bestdistance:" + u["bestdistance"] + ";"));

    string Update(NameValueCollection form)
    {
        foreach (var u in users.Where(u => u.TryGetValue(form["wherefield"], out var value) && value == form["wherecondition"]))
        {
            u["username"] = form["addusername"];
            u["bestdistance"] = form["adddistance"];
        }
        return "0";
    }
}
