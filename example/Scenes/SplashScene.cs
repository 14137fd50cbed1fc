using UnityEngine;

/// <summary>The Splash scene.</summary>
public static class SplashScene
{
    public static void Build()
    {
    }
}
