using UnityEngine;

/// <summary>The EndGame scene: the end screen with its scene buttons (SceneManagement).</summary>
public static class EndGameScene
{
    public static void Build()
    {
        var canvas = global::Build.Obj("Canvas");
        var scenes = global::Build.Obj("SceneManagement").Add<SceneManagement>();
        global::Build.Button("MenuGame", canvas.transform, scenes.MenuGame);
        global::Build.Button("PlayGame", canvas.transform, scenes.PlayGame);
        global::Build.Button("RestartGame", canvas.transform, scenes.RestartGame);
        global::Build.Button("TutorialGame", canvas.transform, scenes.TutorialGame);
    }
}
