using UnityEngine;

/// <summary>The EndGame scene.</summary>
public static class EndGameScene
{
    public static void Build()
    {
    }
}
