using System;
using TMPro;
using UnityEngine;
using Make = Build;

/// <summary>The menu's account, leaderboard and connection check, talking to the game's server.</summary>
public static class LeaderboardUi
{
    /// <summary>The server's pages, from the LEADERBOARD_DOMAIN setting (the scripts' own address by default).</summary>
    static string Domain()
    {
        string setting = Environment.GetEnvironmentVariable("LEADERBOARD_DOMAIN");
        return string.IsNullOrEmpty(setting) ? "http://game-server.example/_db" : setting;
    }

    public static void Build(Transform canvas)
    {
        string domain = Domain();
        var leaderboard = Make.Obj("LeaderboardManager", canvas).Add<LeaderboardManager>();
        var account = Make.Obj("CreateAccount", canvas).Add<Create_Account>();
        Make.Obj("ConnectionStatus", canvas).Add<connectionStatus>();

        // The create panel: Create_Account shows it while no USERNAME is saved.
        var panel = Make.Obj("panelCreateUser", canvas);
        account.domain = domain;
        account.panelCreateUser = panel;
        account.inputFieldUsername = Make.Obj("inputFieldUsername", panel.transform).Add<TMP_InputField>();
        var create = Make.Button("createButton", panel.transform, account.createButton).gameObject;
        account.buttonCreeate = create;
        account.notifRed = Make.Text("notifRed", panel.transform);
        account.notifConnection = Make.Text("notifConnection", panel.transform);

        // The player's name, the Online / Offline badge (icon, text) and the button that opens the board.
        leaderboard.domain = domain;
        leaderboard.createaccount = account;
        leaderboard.userData = new string[0];
        leaderboard.inputWhereCondition = "";
        leaderboard.NameUser = Make.Text("NameUser", canvas);
        leaderboard.internetStatusUi = Make.Obj("internetStatus", canvas);
        Make.Image("statusIcon", leaderboard.internetStatusUi.transform);
        Make.Text("statusText", leaderboard.internetStatusUi.transform);
        Make.Button("showLeaderboard", canvas, leaderboard.showLeaderboard);

        // The board: its list, the loading sign (spinner, text) and its buttons.
        var board = Make.Obj("LeaderboardPanel", canvas);
        leaderboard.LeaderboardPanel = board;
        leaderboard.LeaderboardsPanel = Make.Obj("listUsers", board.transform);
        leaderboard.loadingImage = Make.Obj("loading", board.transform);
        Make.Image("spinner", leaderboard.loadingImage.transform);
        Make.Text("loadingText", leaderboard.loadingImage.transform);
        Make.Button("refresh", board.transform, leaderboard.refresh);
        Make.Button("hideLeaderboard", board.transform, leaderboard.hideLeaderboard);

        // A row of the list: background, rank, name, distance and the gold, silver and bronze medals.
        var row = Make.Prefab("ListUser", "ListUserLeaderboard");
        Make.Image("background", row.transform);
        Make.Text("rank", row.transform);
        Make.Text("username", row.transform);
        Make.Text("distance", row.transform);
        var medals = Make.Obj("medals", row.transform);
        foreach (var medal in new[] { "gold", "silver", "bronze" })
            Make.Image(medal, medals.transform).gameObject.SetActive(false);
        leaderboard.ListUsers = row;
    }
}
