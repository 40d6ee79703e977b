/*
 * Drives the main menu through MainMenuScript commands after StartGame. It covers tab switching,
 * mute, mode select, the reasons a mode is closed, buying bonza with coins, language persistence,
 * stars and progress per season, lock thresholds, the back key and rating. Tap prefixes each call
 * with "MainMenuScript" and sends them in order through Do. Several tests write Player fields or
 * LevelSelectManager counts before tapping play and then check what the menu shows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    static MainMenuScript Menu => MainMenuScript.instance;
    static LockScript Locks => LockScript.instance;
    static void Tap(params string[] calls) => Do(calls.Select(c => "MainMenuScript " + c).ToArray());
    /// <summary>
    /// Adds count made-up ids, level0 to level{count-1}, to a completed list; only how many there
    /// are matters to the checks.
    /// </summary>
    static void Fill(List<string> levels, int count) => levels.AddRange(Enumerable.Range(0, count).Select(i => "level" + i));

    [Fact]
    public void TabsSlideTheCameraAndSetTheButtons()
    {
        StartGame();
        // The half-second wait lets the camera finish sliding to the tab.
        Do("MainMenuScript ShopButtonClicked", "wait 0.5");
        Assert.Equal(Menu.shopTabPosition, Camera.main.transform.position);
        Assert.Same(Menu.ShopButtonOn, Menu.shopButton.image.sprite);
        // The chosen tab's button is scaled to 0.8 and the others to 0.65.
        Assert.Equal(new Vector3(0.8f, 0.8f, 1), Menu.shopButton.transform.localScale);
        Assert.Equal(new Vector3(0.65f, 0.65f, 0.65f), Menu.homeButton.transform.localScale);
        Do("MainMenuScript LeaderBoardButtonClicked", "wait 0.5");
        Assert.Equal(Menu.leaderboardTabPosition, Camera.main.transform.position);
        Assert.Same(Menu.LeaderboardButtonOn, Menu.leaderboardButton.image.sprite);
        // Without a UserId the leaderboard opens the signup popup; with one set, the popup stays
        // closed.
        Assert.True(Menu.SignupPopup.activeSelf);
        Do("MainMenuScript HomeButtonClicked", "wait 0.5");
        Assert.Equal(Menu.homeTabPosition, Camera.main.transform.position);
        Assert.Same(Menu.HomeButtonOn, Menu.homeButton.image.sprite);
        // A signed-up player is not asked again.
        Menu.SignupPopup.SetActive(false);
        Player.UserId = "a-user-token";
        Tap("LeaderBoardButtonClicked");
        Assert.False(Menu.SignupPopup.activeSelf);
    }

    [Fact]
    public void MuteSilencesTheGameAndBack()
    {
        StartGame();
        Tap("ChangeMute");
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(Menu.soundOff, Menu.soundButton.GetComponent<Image>().sprite);
        Tap("ChangeMute");
        Assert.Equal(1, AudioListener.volume);
        Assert.Same(Menu.soundOn, Menu.soundButton.GetComponent<Image>().sprite);
    }

    [Fact]
    public void PlayOpensModeSelectAndAnOpenModeItsLevels()
    {
        StartGame();
        Tap("OnPointerDownPlay");
        Assert.True(Menu.modeSelect.activeSelf);
        // Opening mode select turns the swipe menu off.
        Assert.False(SwipeMenuScript.instance.enabled);
        Tap("SelectMode DonutMode_1");
        Assert.True(Menu.levelSelectPanel.activeSelf);
        Assert.Equal(EnumHelpers.GameplayModes.DonutMode_1, GameManager.instance.selectedMode);
        Tap("CloseModeSelect");
        Assert.True(Menu.mainMenu.activeSelf);
        Assert.False(Menu.modeSelect.activeSelf);
        Assert.False(Menu.levelSelectPanel.activeSelf);
    }

    [Theory]
    [InlineData("JellyMode", false, "آپدیت", false)]
    [InlineData("BonzaMode", false, "۳۰۰", true)]
    [InlineData("CookieMode", true, "انگلیسی", true)]
    [InlineData("BonzaMode", false, "۳۰۰", true, "JellyMode")] // a mode after jelly's message can be bought again
    public void AClosedModeSaysWhy(string mode, bool english, string word, bool canBuy, string before = null)
    {
        StartGame();
        // Opening jelly's closed message and backing out with Escape must not hide bonza's unlock
        // button afterwards.
        if (before != null) { Tap("OnPointerDownPlay", "SelectMode " + before); Do("key Escape"); }
        Tap("OnPointerDownPlay");
        // Switches the mode's language before selecting it; cookie in English is closed.
        if (english) Tap("ChangeLanguage " + mode);
        Tap("SelectMode " + mode);
        Assert.True(Menu.notEnoughStarsPanel.activeSelf);
        Assert.Contains(word.faConvert(), Menu.notEnoughStarsText.text);
        // The unlock button shows only where coins can open the mode.
        Assert.Equal(canBuy, Menu.unlockModeButton.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(1999, false)]
    [InlineData(2000, true)]
    public void BonzaOpensFor2000Coins(int coins, bool unlocks)
    {
        StartGame();
        Player.CoinCount = coins;
        // Exactly 2000 coins unlocks bonza and spends them all. 1999 keeps the coins, leaves the
        // lock on and opens the quick shop.
        Tap("OnPointerDownPlay", "SelectMode BonzaMode", "UnlockModeWithCoin");
        Assert.Equal(unlocks, Player.isBonza_Fa_Unlocked);
        Assert.Equal(unlocks ? 0 : coins, Player.CoinCount);
        if (unlocks) Assert.Equal("0", Menu.txtCoinCount.text);
        Assert.Equal(!unlocks, Locks.Bonza_Lock.activeSelf);
        Assert.Equal(!unlocks, Scenes.Find("QuickShopScript.quickShopNormalPanel").activeSelf);
    }

    [Fact]
    public void CookieLanguageSwitchSurvivesARestart()
    {
        StartGame();
        Tap("OnPointerDownPlay", "ChangeLanguage CookieMode");
        // Reset restarts the engine without clearing PlayerPrefs, so the English choice must come
        // back from saved state.
        Engine.Reset();
        StartGame();
        Tap("OnPointerDownPlay");
        Assert.Equal(EnumHelpers.Lang.En, Player.CookieModeLang);
        Assert.Same(Menu.Lang_En_Sprite, Menu.cookieLangButton.image.sprite);
        Assert.True(Locks.Cookie_Lock.activeSelf);
    }

    // A star a season of 20 levels; the bar shows the way through the season.
    [Theory]
    [InlineData(false, 0, 0, 0)]
    [InlineData(false, 25, 1, 25)]
    [InlineData(true, 45, 2, 25)]
    [InlineData(false, 1000, 50, 0)]
    public void StarsAndTheBarCountSeasons(bool english, int completed, int stars, int percent)
    {
        StartGame();
        if (english) Player.DonutMode1Lang = EnumHelpers.Lang.En;
        Fill(english ? Player.DonutMode1EnCompletedLevels : Player.DonutMode1FaCompletedLevels, completed);
        Tap("OnPointerDownPlay");
        Assert.Equal(stars.ToString(), Menu.donut1StarCount_Text.text);
        // The star box shows at most five stars, however many are earned.
        Assert.Equal(System.Math.Min(stars, 5), Menu.starBox_Donut_1.transform.Cast<Transform>().Count(s => s.gameObject.activeSelf));
        Assert.Equal(percent + "%", Menu.donut1Progress_Text.text);
        // The fill moves from x = -1.28 at 0% to x = 0.21 at 100%; at 25% it sits at -0.9075.
        Assert.Equal(-1.28f + 1.49f * percent / 100, Menu.progressFill_Donut_1.transform.position.x, 4);
    }

    // A mode's lock in that language with that many levels completed (the donut 1 pack has 5).
    [Theory]
    [InlineData("Donut1", "En", "DonutMode1Fa", 30, true)]
    [InlineData("Donut1", "En", "DonutMode1Fa", 31, false)]
    [InlineData("Donut2", "Fa", "DonutMode1Fa", 4, true)]
    [InlineData("Donut2", "Fa", "DonutMode1Fa", 5, false)]
    [InlineData("Bonza", "Fa", "DonutMode1Fa", 299, true)]
    [InlineData("Bonza", "Fa", "DonutMode1Fa", 300, false)]
    [InlineData("Bonza", "Fa", "BonzaModeFa", 1, false)]
    [InlineData("Bonza", "En", "BonzaModeFa", 30, true)]
    public void ModeLocks(string mode, string lang, string field, int count, bool locked)
    {
        StartGame();
        // A pack size of 5 makes 5 completions finish donut 1.
        LevelSelectManager.donut1FaLevelcount = 5;
        Player.DonutMode1Lang = Player.DonutMode2Lang = Player.BonzaModeLang = Player.CookieModeLang = System.Enum.Parse<EnumHelpers.Lang>(lang);
        // Reflection reads the completed list named by field, such as DonutMode1FaCompletedLevels,
        // and fills it.
        Fill((List<string>)typeof(Player).GetField(field + "CompletedLevels").GetValue(Player), count);
        Tap("OnPointerDownPlay");
        Assert.Equal(locked, ((GameObject)typeof(LockScript).GetField(mode + "_Lock").GetValue(Locks)).activeSelf);
    }

    [Fact]
    public void BackTwiceWithinTwoSecondsQuits()
    {
        StartGame();
        // Escape from mode select goes back to the main menu.
        Do("MainMenuScript OnPointerDownPlay", "key Escape");
        Assert.True(Menu.mainMenu.activeSelf);
        // Two presses 2.1 s apart each show the exit toast and do not quit; a third press within a
        // second of the last one quits.
        Do("key Escape", "wait 2.1", "key Escape");
        Assert.Equal(2, log.Count(l => l.StartsWith("Toast (long): برای خروج دوبار")));
        Assert.False(Engine.QuitRequested);
        Do("wait 1", "key Escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void RatingOpensTheStorePageAndIsRemembered()
    {
        StartGame();
        Tap("RateCafeBazaar");
        // The Android intent is seen through its log line, and the rating is remembered in
        // PlayerPrefs.
        Assert.Contains("Android: android.content.Intent.setPackage(com.farsitel.bazaar)", log);
        Assert.Equal("true", PlayerPrefs.GetString("cafeBazaarComment"));
    }
}
