/*
 * Builds the end screen: a Canvas with four buttons, each wired so that its click calls the
 * SceneManagement handler of the same name.
 */
using UnityEngine;
using Make = Build;

/// <summary>The EndGame scene: the end screen with its scene buttons (SceneManagement).</summary>
public static class EndGameScene
{
    public static void Build()
    {
        var canvas = Make.Obj("Canvas");
        // Made before the buttons, since each button's click handler is a method of this instance.
        var scenes = Make.Obj("SceneManagement").Add<SceneManagement>();
        Make.Button("MenuGame", canvas.transform, scenes.MenuGame);
        Make.Button("PlayGame", canvas.transform, scenes.PlayGame);
        Make.Button("RestartGame", canvas.transform, scenes.RestartGame);
        Make.Button("TutorialGame", canvas.transform, scenes.TutorialGame);
    }
}
