/*
 * Tests the signup popup opened from the leaderboard button, against a game server that keeps its
 * accounts in gameserver.json. Register fills name and password, presses register and runs the
 * engine a tenth of a second for the reply. Tests then check the popup, its warning text and
 * buttons, and which server token the saved Player holds.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class SignupTests : GameTest
{
    /// <summary>
    /// Expected warnings, compared after faConvert because the UI shows the converted form.
    /// </summary>
    const string Duplicate = "نام کاربری تکراری است، لطفا نام کاربری دیگری وارد نمایید";
    const string Error = "خطایی رخ داده، نام کاربری و رمز عبور را چک کرده و دوباره تلاش نمایید";
    const string TooLong = "نام کاربری نمی تواند بیش از 15 کاراکتر باشد";

    // gameserver.json outlives a test run: each test signs up a name of its own.
    static string NewName() => "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
    static SignupPopup Popup => Scenes.Find("SignupPopup").GetComponent<SignupPopup>();

    static void Register(string name)
    {
        // The leaderboard button opens this popup for a player with no account, as the first test
        // checks.
        Do("MainMenuScript LeaderBoardButtonClicked", "type SignupPopup.usernameText " + name, "type SignupPopup.passwordText 1234", "SignupPopup RegisterUser");
        Engine.Run(0.1f);
    }

    [Fact]
    public void SignupGivesThePlayerTheServersTokenAndALeaderboardRow()
    {
        StartGame();
        Do("MainMenuScript LeaderBoardButtonClicked");
        Assert.True(Popup.gameObject.activeSelf);

        var name = NewName();
        Register(name);

        // Reads the token the server stored under this name, to match it against the saved player.
        var token = (string)JObject.Parse(File.ReadAllText("gameserver.json"))[name]["UserToken"];
        Assert.False(string.IsNullOrEmpty(token));
        var saved = Player.Load();
        Assert.Equal((name, "1234", token), (saved.UserName, saved.Password, saved.UserId));
        Assert.False(Popup.gameObject.activeSelf);
        Assert.Contains(log, l => l.Contains("Toast (short): ثبت نام با موفقیت انجام شد"));
        Assert.Equal(name.faConvert(), TextOf("LeaderboardScript.playerNameText"));
        // A new account starts with zero stars.
        Assert.Equal("0", TextOf("LeaderboardScript.playerStarsText"));
    }

    [Fact]
    public void ASecondPlayerTakingTheSameNameIsWarned()
    {
        var name = NewName();
        StartGame();
        Register(name);

        // Resetting the engine and wiping prefs makes a fresh player, while gameserver.json still
        // holds the first name.
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        StartGame();
        Register(name);

        Assert.True(Popup.gameObject.activeSelf);
        Assert.True(Popup.warningText.gameObject.activeSelf);
        Assert.Equal(Duplicate.faConvert(), Popup.warningText.text);
        Assert.True(string.IsNullOrEmpty(Player.UserId));
    }

    [Theory]
    [InlineData("http://127.0.0.1:1")]  // nothing listens: no response
    [InlineData("/elsewhere")]          // the server answers 404 with an empty body
    public void NoAnswerShowsTheErrorAndEnablesBothButtons(string server)
    {
        StartGame();
        // A relative path is appended to a live test server's base address, so a request gets an
        // answer, a 404 with an empty body.
        if (server.StartsWith("/")) server = GameServer.Start() + server;
        Environment.SetEnvironmentVariable("GAME_SERVER", server);

        Register(NewName());

        Assert.Equal(Error.faConvert(), Popup.warningText.text);
        Assert.True(Popup.warningText.gameObject.activeSelf);
        // After a failed request both buttons must work again, so the player can retry or leave.
        Assert.True(Popup.acceptButton.interactable && Popup.rejectButton.interactable);
        Assert.True(string.IsNullOrEmpty(Player.UserId));
    }

    [Fact]
    public void AnEmptiedNameIsRefusedWithTheErrorAndTheGameGoesOn()
    {
        StartGame();
        // Typing a name and then typing nothing leaves the field empty; the password is a single
        // character.
        Do("MainMenuScript LeaderBoardButtonClicked", "type SignupPopup.usernameText reza", "type SignupPopup.usernameText",
            "type SignupPopup.passwordText 1", "SignupPopup RegisterUser");
        Engine.Run(1);

        Assert.Equal("", TextOf("SignupPopup.usernameText"));
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
        Assert.True(Popup.gameObject.activeSelf);
        Assert.Equal(Error.faConvert(), Popup.warningText.text);
        Assert.True(string.IsNullOrEmpty(Player.UserId));
        // The File.Exists check lets the test pass when no server file was ever written.
        Assert.False(File.Exists("gameserver.json") && JObject.Parse(File.ReadAllText("gameserver.json")).ContainsKey(""));
    }

    [Fact]
    public void ANameOverFifteenLettersDisablesAcceptUntilShortened()
    {
        StartGame();
        Do("MainMenuScript LeaderBoardButtonClicked", "type SignupPopup.usernameText abcdefghijklmnop");
        // Sixteen letters exceed the limit; the fifteen-letter text below clears the warning and
        // enables accept.
        Assert.Equal(TooLong.faConvert(), Popup.warningText.text);
        Assert.True(Popup.warningText.gameObject.activeSelf);
        Assert.False(Popup.acceptButton.interactable);

        Do("type SignupPopup.usernameText abcdefghijklmno");
        Assert.False(Popup.warningText.gameObject.activeSelf);
        Assert.True(Popup.acceptButton.interactable);
    }

    [Fact]
    public void RejectSignupClosesThePopupAndGoesHome()
    {
        StartGame();
        Do("MainMenuScript LeaderBoardButtonClicked", "SignupPopup RejectSignup");
        Assert.False(Popup.gameObject.activeSelf);
        Assert.Equal(MainMenuScript.Tab.Home, MainMenuScript.instance.currentTab);
    }
}
