using System;
using UnityEngine;

/// <summary>
/// Registers the scenes in build order, loads the first (or the one named), then reads one command a line from
/// standard input. At the end of input it saves PlayerPrefs and quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.LoadScene(args.Length > 0 ? args[0] : "Splash");
        string line;
        while ((line = Console.ReadLine()) != null) Commands.Run(line, Console.Out);
        PlayerPrefs.Save();
    }
}

public static class Scenes
{
    static bool registered;

    /// <summary>The build order: Splash, GameMenu, Tutorial, GamePlay, EndGame.</summary>
    public static void Register()
    {
        if (registered) return;
        registered = true;
        Host.RegisterScene("Splash", SplashScene.Build);
        Host.RegisterScene("GameMenu", GameMenuScene.Build);
        Host.RegisterScene("Tutorial", TutorialScene.Build);
        Host.RegisterScene("GamePlay", GamePlayScene.Build);
        Host.RegisterScene("EndGame", EndGameScene.Build);
    }
}
