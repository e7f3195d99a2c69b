/*
 * A first launch shows only the Policy panel on Splash. Agree saves AgreePolicy as 1 and opens the
 * Main menu, and a relaunch then goes straight to Main.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchShowsPolicyAndAgreeOpensMenu_SecondLaunchSkipsIt()
    {
        Play.Start();
        Assert.StartsWith("scene=Splash panels=[Policy]", Commands.Show());

        Play.Run("click Agree", "wait 5");
        Assert.Equal("Main", Engine.sceneName);
        Assert.Equal(GameManager.GameState.Menu, Play.Game.gameState);
        Assert.Equal(1, PlayerPrefs.GetInt("AgreePolicy"));

        Play.Relaunch();
        Assert.Equal("Main", Engine.sceneName);
        Assert.Contains("MainMenu", Commands.Show());
    }
}
