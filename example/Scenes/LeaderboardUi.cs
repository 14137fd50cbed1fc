using UnityEngine;

/// <summary>The menu's account, leaderboard and connection check, talking to the game's server.</summary>
public static class LeaderboardUi
{
    public static void Build(Transform canvas)
    {
    }
}
