/*
 * Drives the shop through the game harness: each test sets store answers, the clock or saved
 * prefs, starts the game, sends commands with Do, then checks scene objects, Player, the saved
 * ShopLog and the captured log. SoomlaStore.MarketAnswersPaid decides whether the market reports a
 * payment, UnbiasedTime.deviceTime fixes the day that offers and the spider depend on, and
 * TimeManager stamps set when the spider was last claimed. Most of these inputs are set before
 * StartGame so that start-up reads them. The helpers turn scene paths into active flags, popup
 * text and purchase checks.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Reads activeSelf of the object found by path, so an inactive parent does not make this
    /// false.
    /// </summary>
    static bool Active(string name) => Scenes.Find(name).activeSelf;
    /// <summary>
    /// Null stands for no popup, so comparing against an expected message also fails when the popup
    /// never opened.
    /// </summary>
    static string Popup => Active("SorryPopup.popup") ? TextOf("SorryPopup.messageText") : null;
    /// <summary>
    /// The base day is a Sunday and DayOfWeek counts Sunday as 0, so Day(Friday) adds 5 days and
    /// lands on a Friday in the same week.
    /// </summary>
    static DateTime Day(DayOfWeek day) => new DateTime(2024, 1, 7).AddDays((int)day); // 7 Jan 2024 is a Sunday
    /// <summary>
    /// Only shows that a purchase was asked of the market, not that it was paid or credited.
    /// </summary>
    bool Bought(string product) => log.Any(l => l.Contains("market purchase of " + product));

    [Fact]
    public void UnpaidPurchaseAddsNothingAndAnUnknownPackIsAProblem()
    {
        bool panelOpen = false;
        // panelOpen can only turn true inside this cancel handler, so the first assertion also
        // proves that the purchase was reported cancelled while the loading panel was still up.
        StoreEvents.OnMarketPurchaseCancelled += _ => panelOpen = Active("MainMenuScript.loadingPanel");
        StartGame();
        int coins = Player.CoinCount;
        Do("tap ShopProducts.Product_1");
        Assert.True(panelOpen && Bought("dnt_coin_00500_00"));
        Assert.False(Active("MainMenuScript.loadingPanel"));
        Assert.Equal(coins, Player.CoinCount);
        Assert.Empty(ShopLog.Load());

        // Skips the tap and passes an id that no product has, expecting the generic failure popup
        // and a closed loading panel.
        ShopProducts.productClicked("no_such_pack");
        Assert.Equal("اشکالی در انجام خرید پیش آمد  \nلطفا دوباره تلاش نمایید".faConvert(), Popup);
        Assert.False(Active("MainMenuScript.loadingPanel"));
    }

    /// <summary>Also on a Persian phone, whose decimal separator is not a dot, and on one installed under another region's date format.</summary>
    [Theory]
    [InlineData("")]
    [InlineData("fa-IR")]
    [InlineData("en-GB")]
    public void PaidPurchaseAddsCoinsAndASavedShopLog(string culture)
    {
        SoomlaStore.MarketAnswersPaid = true;
        // The stored time puts the month first, so start-up must still cope when the phone's
        // culture reads dates day first.
        PlayerPrefs.SetString("UserExists", "12/25/2024 10:00:00 AM");
        var phone = CultureInfo.CurrentCulture;
        // The empty name gives the invariant culture.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        int coins;
        // The culture is restored in finally even if start or tap throws, so later tests never
        // inherit it.
        try { StartGame(); coins = Player.CoinCount; Do("tap ShopProducts.Product_1"); }
        finally { CultureInfo.CurrentCulture = phone; }
        Assert.Equal(coins + 500, Player.Load().CoinCount);
        Assert.Equal((coins + 500).ToString(), TextOf("MainMenuScript.txtCoinCount"));
        var saved = Assert.Single(ShopLog.Load());
        // A tuple compares user id, version and package in one assertion.
        Assert.Equal((Player.UserId, 1.0f, "dnt_coin_00500_00"), (saved.UserId, saved.Version, saved.PackageId));
        // The saved token must be the one the market reported in the log.
        Assert.Contains(log, l => l.Contains("token " + saved.PurchaseToken));
        Assert.InRange(saved.PurchaseDate, DateTime.Now.AddMinutes(-1), DateTime.Now);
        Assert.False(Active("MainMenuScript.loadingPanel"));
    }

    [Fact]
    public void VerifiedPurchaseIsNotConfirmedByTheGameServer()
    {
        SoomlaStore.MarketAnswersPaid = true;
        StartGame();
        // The flag is set on the live GameManager after start, so this purchase takes the
        // verification path.
        GameManager.instance.isBazaarVerificationNeeded = true;
        int coins = Player.CoinCount;
        Do("tap ShopProducts.Product_1");
        // Polls up to 500 times, sleeping 10 ms and stepping a frame each time, until the popup
        // shows, because the server reply arrives frames later.
        for (int i = 0; i < 500 && Popup == null; i++) { Thread.Sleep(10); Engine.Frame(); }
        Assert.Equal("امکان برقراری ارتباط با سرور بازی وجود \nندارد، اتصال اینترنت خود را بررسی کنید \nیا چند دقیقه دیگر تلاش نمایید".faConvert(), Popup);
        // Online the purchase goes to the server for its check; offline it stops before.
        Assert.Equal(InternetConnection.HasConnection(), log.Any(l => l.Contains("/Baklava/api/Shop/PurchaseCoin")));
        // Neither coins nor a shop log are saved when the server does not confirm.
        Assert.Equal(coins, Player.Load().CoinCount);
        Assert.Empty(ShopLog.Load());
        Assert.False(Active("MainMenuScript.loadingPanel"));
    }

    [Theory]
    [InlineData(DayOfWeek.Monday, 2, "dnt_sp2v_03000_50")]
    [InlineData(DayOfWeek.Friday, -1, "dnt_qs_01500_00")]
    public void MiniShopSellsTheOfferOfTheDay(DayOfWeek day, int offSprite, string product)
    {
        UnbiasedTime.deviceTime = Day(day);
        StartGame();
        Do("QuickShopScript ShowMiniShopPopup");
        var shop = QuickShopScript.instance;
        Assert.True(shop.quickShopNormalPanel.activeSelf);
        // A negative offSprite means the plain sprite is expected; Monday expects offSprites[2]
        // and sells the offer pack, Friday keeps the plain sprite and pack.
        Assert.Same(offSprite < 0 ? shop.normalItem_2Sprite : shop.offSprites[offSprite], shop.normalItem_2Image.sprite);
        Do("tap QuickShopScript.normalItem_2BuyButton");
        Assert.True(Bought(product));
        Assert.False(shop.quickShopNormalPanel.activeSelf || shop.quickShopFirstTimePanel.activeSelf);
    }

    [Theory]
    [InlineData(true, DayOfWeek.Friday, true)]
    [InlineData(false, DayOfWeek.Saturday, true)]
    [InlineData(false, DayOfWeek.Friday, false)]
    public void ShopButtonGlowsWhileTheSpiderIsDueOrAnOfferRuns(bool spiderDue, DayOfWeek day, bool glows)
    {
        UnbiasedTime.deviceTime = Day(day);
        // Writing a stamp an hour ago makes the spider not due. Friday with the spider due glows,
        // Saturday glows without it, and Friday without it stays dark.
        if (!spiderDue) TimeManager.WriteTimestamp("LastSpideyTimeNew", Day(day).AddHours(-1));
        StartGame();
        Assert.Equal(glows, Active("MainMenuScript.shopButtonGlowMask"));
    }

    [Theory]
    [InlineData(0, "5 روز")]
    [InlineData(4.1, "21 ساعت")] // 21.6 hours left
    [InlineData(5, null)]
    public void CallToActionBannerShowsTheTimeLeftOfTheFirstFiveDays(double daysAgo, string left)
    {
        PlayerPrefs.SetString("tutorialstate", "FinishedMenu");
        var player = Player.Load();
        // At 0 days ago the full period is left; 4.1 days ago leaves 0.9 days, 21.6 hours, shown
        // truncated to 21; at 5 nothing is left and the banner is hidden.
        player.RegistrationDate = DateTime.Now.AddDays(-daysAgo);
        player.Save();
        StartGame();
        Assert.Equal(left != null, Active("MainMenuScript.callToActionShop"));
        // A hidden banner has no text or close button to check.
        if (left == null) return;
        Assert.Equal(("یک پیشنهاد ویژه برای شما \nدر اولین خرید \n \nزمان باقیمانده برای استفاده " + left).faConvert(), TextOf("MainMenuScript.callToActionShopText"));
        Do("MainMenuScript CloseCallToActionshop");
        Assert.False(Active("MainMenuScript.callToActionShop"));
    }

    [Fact]
    public void CallToActionBuysItsPackAndTheBannerShowsOncePerRun()
    {
        PlayerPrefs.SetString("tutorialstate", "FinishedMenu");
        StartGame();
        Assert.True(Active("MainMenuScript.callToActionShop"));
        Do("MainMenuScript CallToActionBuy");
        Assert.True(Bought("dnt_fweek_01000_01"));
        Assert.False(Active("MainMenuScript.callToActionShop"));
        // Reloading the menu in the same run, then waiting a second, must not bring the banner
        // back.
        Do("MainMenuScript LoadScene MainMenu", "wait 1");
        Assert.False(Active("MainMenuScript.callToActionShop"));
    }
}
