using System;
using TMPro;
using UnityEngine;

/// <summary>The menu's account, leaderboard and connection check, talking to the game's server.</summary>
public static class LeaderboardUi
{
    /// <summary>The server's pages, from the LEADERBOARD_DOMAIN setting (the scripts' own address by default).</summary>
    static string Domain()
    {
        string setting = Environment.GetEnvironmentVariable("LEADERBOARD_DOMAIN");
        return string.IsNullOrEmpty(setting) ? "http://game-server.example/angrywarlord/_db" : setting;
    }

    public static void Build(Transform canvas)
    {
        string domain = Domain();
        var leaderboard = global::Build.Obj("LeaderboardManager", canvas).Add<LeaderboardManager>();
        var account = global::Build.Obj("CreateAccount", canvas).Add<Create_Account>();
        global::Build.Obj("ConnectionStatus", canvas).Add<connectionStatus>();

        // The create panel: Create_Account shows it while no USERNAME is saved.
        var panel = global::Build.Obj("panelCreateUser", canvas);
        account.domain = domain;
        account.panelCreateUser = panel;
        account.inputFieldUsername = global::Build.Obj("inputFieldUsername", panel.transform).Add<TMP_InputField>();
        var create = global::Build.Button("createButton", panel.transform, account.createButton).gameObject;
        account.buttonCreeate = create;
        account.notifRed = global::Build.Text("notifRed", panel.transform);
        account.notifConnection = global::Build.Text("notifConnection", panel.transform);

        // The player's name, the Online / Offline badge (icon, text) and the button that opens the board.
        leaderboard.domain = domain;
        leaderboard.createaccount = account;
        leaderboard.userData = new string[0];
        leaderboard.inputWhereCondition = "";
        leaderboard.NameUser = global::Build.Text("NameUser", canvas);
        leaderboard.internetStatusUi = global::Build.Obj("internetStatus", canvas);
        global::Build.Image("statusIcon", leaderboard.internetStatusUi.transform);
        global::Build.Text("statusText", leaderboard.internetStatusUi.transform);
        global::Build.Button("showLeaderboard", canvas, leaderboard.showLeaderboard);

        // The board: its list, the loading sign (spinner, text) and its buttons.
        var board = global::Build.Obj("LeaderboardPanel", canvas);
        leaderboard.LeaderboardPanel = board;
        leaderboard.LeaderboardsPanel = global::Build.Obj("listUsers", board.transform);
        leaderboard.loadingImage = global::Build.Obj("loading", board.transform);
        global::Build.Image("spinner", leaderboard.loadingImage.transform);
        global::Build.Text("loadingText", leaderboard.loadingImage.transform);
        global::Build.Button("refresh", board.transform, leaderboard.refresh);
        global::Build.Button("hideLeaderboard", board.transform, leaderboard.hideLeaderboard);

        // A row of the list: background, rank, name, distance and the gold, silver and bronze medals.
        var row = global::Build.Prefab("ListUser", "ListUserLeaderboard");
        global::Build.Image("background", row.transform);
        global::Build.Text("rank", row.transform);
        global::Build.Text("username", row.transform);
        global::Build.Text("distance", row.transform);
        var medals = global::Build.Obj("medals", row.transform);
        foreach (var medal in new[] { "gold", "silver", "bronze" })
            global::Build.Image(medal, medals.transform).gameObject.SetActive(false);
        leaderboard.ListUsers = row;
    }
}
