/*
 * Exercises the menu's account creation, leaderboard list and connection check against a
 * LeaderboardServer that each test instance starts on a free loopback port. The constructor points
 * the GAME_SERVER variable at that port, and Dispose stops the server and puts the variable back,
 * so the tests do not see each other's accounts. Other players' accounts are seeded with the same
 * form posts the game sends, and Board reads the raw list the game parses. The menu is driven
 * through Play commands and checked through its shown text, its row objects and the exact lines
 * counted in Host logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The menu's account, leaderboard and connection check, each test with a server of its own.</summary>
public class LeaderboardTests : IDisposable
{
    /// <summary>
    /// A single client is shared by all tests; it is only used for seeding and reading, never for
    /// the game's own requests.
    /// </summary>
    static readonly HttpClient client = new HttpClient();
    /// <summary>
    /// The value from before the test is kept so that Dispose can restore it, including when it was
    /// unset.
    /// </summary>
    readonly string before = Environment.GetEnvironmentVariable("GAME_SERVER");
    readonly string address;
    readonly LeaderboardServer server;

    public LeaderboardTests()
    {
        // Binding to port 0 makes the system pick a free port. The listener is stopped straight
        // away so that LeaderboardServer can bind that same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new LeaderboardServer(port);
        // The endpoints sit under this path prefix, while GAME_SERVER holds only the scheme, host
        // and port that the game builds its URLs from.
        address = "http://127.0.0.1:" + port + "/_db/";
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
    }

    public void Dispose()
    {
        server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER", before);
    }

    /// <summary>Another player's game creates an account with this best distance.</summary>
    void Insert(string name, int distance)
    {
        var form = new Dictionary<string, string> { ["adduserid"] = "0", ["addusername"] = name, ["adddistance"] = distance.ToString() };
        // The call blocks on Result, and EnsureSuccessStatusCode throws on a non-success status,
        // so a failed seed stops the test before the menu opens.
        client.PostAsync(address + "insert_leaderboard.php", new FormUrlEncodedContent(form)).Result.EnsureSuccessStatusCode();
    }

    /// <summary>The server's list, as the game reads it.</summary>
    string Board() => client.GetStringAsync(address + "leaderboard.php").Result;

    /// <summary>
    /// The lines are joined with the platform newline so the block matches consecutive lines of the
    /// "show" output.
    /// </summary>
    static string Lines(params string[] lines) => string.Join(Environment.NewLine, lines);

    /// <summary>
    /// Only whole lines that match exactly are counted, and every repeat adds one.
    /// </summary>
    static int Logged(string line) => Host.Logs.Count(l => l == line);

    /// <summary>The names in the list, row by row.</summary>
    static string[] Names() => Rows().Select(r => r.GetChild(2).GetComponent<TMP_Text>().text).ToArray();

    static Transform[] Rows()
    {
        var list = Play.Get<LeaderboardManager>("LeaderboardManager").LeaderboardsPanel.transform;
        // The rows are the panel's direct children, in display order; child 2 of a row holds the
        // name and child 4 holds the three medals.
        return Enumerable.Range(0, list.childCount).Select(list.GetChild).ToArray();
    }

    [Fact]
    public void CreateAccount_SavesTheNameAndClosesThePanel()
    {
        Play.Fresh();
        Play.Start("GameMenu");
        // This notice appears on a fresh profile, with no saved name and the server reachable.
        Assert.Contains("notifConnection: Usernames can't be changed, make sure to pick what you want.", Play.Run("wait 3", "show"));

        Play.Run("type inputFieldUsername Alice", "click createButton");

        Assert.Equal("Alice", PlayerPrefs.GetString("USERNAME"));
        Assert.Null(GameObject.Find("panelCreateUser"));
        // The server lists each account as "username:…|bestdistance:…;", and a new account starts
        // at 0.
        Assert.Equal("username:Alice|bestdistance:0;", Board());
        // Reopening the menu with a saved name must not bring the create panel back.
        Play.Start("GameMenu");
        Play.Run("wait 1");
        Assert.Null(GameObject.Find("panelCreateUser"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void ShowLeaderboard_ListsTheBestDistanceAmongTheOthersInOrder()
    {
        Insert("Bob", 400);
        Insert("Alice", 0);
        Insert("Carol", 100);
        Play.Fresh();
        PlayerPrefs.SetString("USERNAME", "Alice");
        PlayerPrefs.SetInt("BEST_DISTANCE", 250);
        Play.Start("GameMenu");
        // The menu sends the saved best distance as it opens.
        Assert.True(Play.Until(() => Board().Contains("username:Alice|bestdistance:250;"), 120));

        Assert.Contains("loadingText: Wait a sec...", Play.Run("wait 2", "click showLeaderboard", "show"));
        string shown = Play.Run("wait 300", "show");

        // The rows are sorted by distance, highest first. The menu's send has replaced the
        // account's seeded 0 with the saved 250, which is why that name ranks second.
        Assert.Contains(Lines("rank: 1", "username: Bob", "distance: 400m", "rank: 2", "username: Alice", "distance: 250m",
            "rank: 3", "username: Carol", "distance: 100m"), shown);
        Assert.Contains("NameUser: Alice", shown);
        Assert.Contains("statusText: Online", shown);
        Play.Run("click hideLeaderboard");
        Assert.Null(GameObject.Find("LeaderboardPanel"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void ConnectionCheck_LogsConnectedEveryMinute_OfflineOnceTheServerStops()
    {
        Play.Fresh();
        Play.Start("GameMenu");

        Play.Run("wait 2");
        // The first check runs within the first two frames.
        Assert.Equal(1, Logged("Connected"));
        // No second check happens in the next 3590 frames, but one does within 20 frames after
        // that, so checks run about 3600 frames apart.
        Assert.False(Play.Until(() => Logged("Connected") == 2, 3590));
        Assert.True(Play.Until(() => Logged("Connected") == 2, 20));
        server.Dispose();
        // Within one more interval after the server stops, the check logs Offline exactly once.
        Assert.True(Play.Until(() => Logged("Offline") == 1, 3610));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void Names_FromFourToThirteenCharactersAreSent_ShortLongAndTakenOnesRefused()
    {
        Insert("Dave", 0);
        Play.Fresh();
        Play.Start("GameMenu");
        Play.Run("wait 2");

        // Three characters are refused, 14 are too many, and a name already on the server is
        // taken; in all three cases nothing is saved and the panel stays open.
        Assert.Contains("notifRed: requires more than 4 characters!", Play.Run("type inputFieldUsername Bob", "click createButton", "show"));
        Assert.Contains("notifRed: name is too long!", Play.Run("type inputFieldUsername Abcdefghijklmn", "click createButton", "show"));
        Assert.Contains("notifRed: name has taken!", Play.Run("type inputFieldUsername Dave", "click createButton", "show"));
        Assert.Equal("", PlayerPrefs.GetString("USERNAME"));
        Assert.NotNull(GameObject.Find("panelCreateUser"));

        // Thirteen characters is the longest name accepted. The new account is appended after the
        // seeded one, since both have distance 0.
        Play.Run("type inputFieldUsername Abcdefghijklm", "click createButton");
        Assert.Equal("Abcdefghijklm", PlayerPrefs.GetString("USERNAME"));
        Assert.Equal("username:Dave|bestdistance:0;username:Abcdefghijklm|bestdistance:0;", Board());
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void List_OneRowPerUserAcrossPolls_MedalsForTheTopThree_RefreshReadsItAgain()
    {
        Insert("Anna", 10);
        Insert("Bert", 40);
        Insert("Cleo", 30);
        Insert("Dirk", 20);
        Play.Fresh();
        Play.Start("GameMenu");

        // By this point the list has been filled more than once, yet the four accounts still give
        // four rows.
        Play.Run("wait 602");
        // The rows follow distance order, 40, 30, 20 then 10, not the order the accounts were
        // inserted.
        Assert.Equal(new[] { "Bert", "Cleo", "Dirk", "Anna" }, Names());
        for (int rank = 0; rank < 4; rank++)
            for (int medal = 0; medal < 3; medal++)
                Assert.Equal(rank == medal, Rows()[rank].GetChild(4).GetChild(medal).gameObject.activeSelf);

        Play.Run("click showLeaderboard", "wait 300");
        Insert("Emil", 50);
        // Refresh reads the server again, so an account added while the panel is open appears,
        // ranked first with 50.
        Play.Run("click refresh", "wait 300");
        Assert.Equal(new[] { "Emil", "Bert", "Cleo", "Dirk", "Anna" }, Names());
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void ServerDown_MenuSaysOffline_AndNoNameIsSaved()
    {
        // The server is stopped before the menu starts, so even the first connection check fails.
        server.Dispose();
        Play.Fresh();
        Play.Start("GameMenu");

        string shown = Play.Run("wait 3", "show");
        Assert.Contains("notifConnection: Oops, server is offline", shown);
        Assert.Contains("statusText: Offline", shown);
        // A three-character name gets the connection message rather than the length message, so
        // the connection is checked before the name.
        Assert.Contains("notifRed: Need internet connection.", Play.Run("type inputFieldUsername Bob", "click createButton", "show"));
        int offline = Logged("Offline");
        Play.Run("type inputFieldUsername Alice", "click createButton");
        // A valid name on a server that is down adds exactly one Offline line and saves nothing.
        Assert.Equal(offline + 1, Logged("Offline"));
        Assert.Equal("", PlayerPrefs.GetString("USERNAME"));
        Assert.Contains("loadingText: No internet connection.", Play.Run("click showLeaderboard", "wait 300", "show"));
        // The list holds no rows when the server cannot be reached.
        Assert.Empty(Rows());
        Assert.Equal(0, Host.Exceptions);
    }
}
