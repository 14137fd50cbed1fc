using UnityEngine;
using Make = Build;

/// <summary>The Splash scene: a fade, then the menu after timerLoad + 0.5 s.</summary>
public static class SplashScene
{
    public static void Build()
    {
        var canvas = Make.Obj("Canvas");
        var fade = Make.Obj("FadeBackground", canvas.transform);
        fade.Add<Animator>();
        var splash = Make.Obj("SplashScreenManager").Add<SplashScreenManager>();
        splash.timerLoad = 2f;
        splash.fadeBackground = fade;
    }
}
