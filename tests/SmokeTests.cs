using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void EveryScene_Loads()
    {
        Play.Fresh();
        foreach (var s in new[] { "Splash", "GameMenu", "Tutorial", "GamePlay", "EndGame" })
        {
            Play.Start(s);
            Play.Run("wait 2");
            Assert.Equal(s, Host.ActiveScene);
        }
        Assert.Equal(0, Host.Exceptions);
    }
}
