/*
 * Tests the spider's daily gift, which shows on the shop tab when the LastSpideyTimeNew stamp is
 * old enough. ShopShowsSpider goes home, then to the shop, and runs 2.5 seconds so the spider can
 * appear. Claiming adds coins, writes the stamp and schedules a notification a day ahead, and a
 * stamp 25 hours old makes the spider due again.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpiderTests : GameTest
{
    const string Stamp = "LastSpideyTimeNew";
    static GameObject Spider => Scenes.Find("SpiderScript");

    static bool ShopShowsSpider()
    {
        Do("MainMenuScript HomeButtonClicked", "MainMenuScript ShopButtonClicked");
        Engine.Run(2.5f);
        return Spider.activeSelf;
    }

    /// <summary>
    /// Passes within one minute of now plus hoursLater, and prints the time in round-trip form on
    /// failure.
    /// </summary>
    static void AssertNearNow(DateTime time, double hoursLater = 0) =>
        Assert.True(Math.Abs((time - DateTime.Now.AddHours(hoursLater)).TotalMinutes) < 1, time.ToString("o"));

    [Fact]
    public void TheSpiderBringsADailyGift()
    {
        StartGame();
        Assert.True(ShopShowsSpider());
        Assert.True(Spider.GetComponent<Button>().interactable);
        Assert.Equal(158f, Spider.transform.localPosition.y, 3);

        Do("SpiderScript ClaimPrize");
        Engine.Run(2.5f);
        Assert.Equal(25, Player.CoinCount);
        Assert.Equal("25", TextOf("MainMenuScript.txtCoinCount"));
        Assert.Equal(25, Player.Load().CoinCount);
        var notif = log.Single(l => l.StartsWith("LocalNotif: "));
        // The notification time is the text after the prefix up to the first ": ", expected 24
        // hours from now.
        AssertNearNow(DateTime.Parse(notif.Substring("LocalNotif: ".Length).Split(": ")[0]), 24);
        AssertNearNow(TimeManager.ReadTimestamp(Stamp, default));
        Assert.False(Spider.activeSelf);

        Assert.False(ShopShowsSpider());

        TimeManager.WriteTimestamp(Stamp, UnbiasedTime.Instance.Now().AddHours(-25));
        Assert.True(ShopShowsSpider());
    }

    [Fact]
    public void AStampFrom1990IsRenewedAndCountsAsSpideyTime()
    {
        StartGame();
        TimeManager.WriteTimestamp(Stamp, new DateTime(1990, 5, 1));
        // An old stamp counts as due and is rewritten to the present.
        Assert.True(SpiderScript.instance.IsSpideyTime());
        AssertNearNow(TimeManager.ReadTimestamp(Stamp, default));
    }

    [Fact]
    public void ChangeHairPutsTheSpriteOnTheHair()
    {
        StartGame();
        Do("Avatar ChangeHair hair-red");
        Assert.Equal("hair-red", Avatar.instance.hair.sprite.name);
    }

    [Fact]
    public void TheLoadingSpinnerTurns200DegreesASecondClockwise()
    {
        StartGame();
        var spinner = Scenes.Find("LoadingScript.rectComponent").transform;
        var before = spinner.rotation.eulerAngles.z;
        Engine.Run(0.5f);
        // Half a second at 200 degrees per second lowers z by 100; adding 360 before the modulo
        // wraps, so a start of 30 expects 290.
        Assert.Equal((before - 100 + 360) % 360, spinner.rotation.eulerAngles.z, 2);
    }
}
