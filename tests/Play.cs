using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as the start does, on fresh saved data, and plays commands on it.</summary>
public static class Play
{
    public static StringWriter Output = new StringWriter();

    /// <summary>
    /// A new session on an empty preferences file; set saved data with PlayerPrefs before loading. Unless a test set
    /// GAME_SERVER, requests go to a closed local port, so no test calls the scripts' own server address.
    /// </summary>
    public static void Fresh()
    {
        if (string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("GAME_SERVER")))
            System.Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
        Scenes.Register();
        Host.Reset(Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName() + ".json"));
        Output = new StringWriter();
    }

    public static void Start(string scene)
    {
        Host.LoadScene(scene);
    }

    /// <summary>Runs commands and returns what they printed.</summary>
    public static string Run(params string[] lines)
    {
        var before = Output.ToString().Length;
        foreach (var line in lines) Commands.Run(line, Output);
        return Output.ToString().Substring(before);
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>Runs frames until the condition holds, at most the given number.</summary>
    public static bool Until(System.Func<bool> condition, int frames)
    {
        for (int i = 0; i < frames && !condition(); i++) Host.Step();
        return condition();
    }
}
