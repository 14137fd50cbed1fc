using UnityEngine;

/// <summary>The Splash scene: a fade, then the menu after timerLoad + 0.5 s.</summary>
public static class SplashScene
{
    public static void Build()
    {
        var canvas = global::Build.Obj("Canvas");
        var fade = global::Build.Obj("FadeBackground", canvas.transform);
        fade.Add<Animator>();
        var splash = global::Build.Obj("SplashScreenManager").Add<SplashScreenManager>();
        splash.timerLoad = 2f;
        splash.fadeBackground = fade;
    }
}
