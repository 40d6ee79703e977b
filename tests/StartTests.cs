/*
 * Checks that the splash reaches the main menu with a working player and that start-up leaves
 * saved extra player data as it was.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashLoadsTheMainMenuWithANewPlayer()
    {
        StartGame();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.NotNull(Player);
        Assert.Equal(Player.CoinCount.ToString(), TextOf("MainMenuScript.txtCoinCount"));
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
    }

    [Fact]
    public void TheStartKeepsTheSavedExtraPlayerData()
    {
        // An empty JSON object stored before start must read back unchanged after it.
        ObscuredPrefs.SetString("playerExtra", "{}");
        StartGame();
        Assert.Equal("{}", ObscuredPrefs.GetString("playerExtra"));
    }
}
