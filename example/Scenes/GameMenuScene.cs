using UnityEngine;

/// <summary>The GameMenu scene.</summary>
public static class GameMenuScene
{
    public static void Build()
    {
        var canvas = global::Build.Obj("Canvas");
        LeaderboardUi.Build(canvas.transform);
    }
}
