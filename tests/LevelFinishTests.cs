/*
 * Checks the cookie level-finish popup and what it leads to: the wheel, the season star, the
 * level-40 prize, the story, the rewarded video and the all-done panel. Play builds levels 0 to
 * level+after from Cookie, marks the first done of them completed and sets stars to match. It then
 * opens one tile through the menu. Say drags each word's letters across the plate and waits two
 * seconds for the popup. Assertions read the popup labels by name along with the Player's counters
 * and saved prefs. The donut and bonza rewards are reached by activating the popup object by hand.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Level_Scripts;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using static EnumHelpers;

/// <summary>The level-finish popup and what it opens, on cookie levels handed in (the packs are hidden).</summary>
public class LevelFinishTests : GameTest
{
    // Seven letters; "باد" is the key answer. "کتاب" alone finishes the player's last level.
    static CookieLevel Cookie(int n) => new CookieLevel
    {
        LevelId = "c" + n, LevelNumber = n, Answers = new List<string> { "کتاب", "باد" }, AnswersCellNumbers = new List<string> { "1,2,3,4", "4,5,6" },
        KeyAnswers = new List<string> { "باد" }, DummyAnswers = new List<string>()
    };

    static bool Active(string name) => Scenes.Find(name).activeInHierarchy;
    /// <summary>
    /// Prefixes the popup's path, so Popup("addedCoin") reads the text of
    /// LevelFinishPopup.addedCoin.
    /// </summary>
    static string Popup(string text) => TextOf("LevelFinishPopup." + text);

    /// <summary>Levels 0..level+after, the first `done` completed; taps level `level`'s tile.</summary>
    static void Play(int level, int done, int after = 0)
    {
        StartGame();
        // Builds level+after+1 levels, so the tapped level is the last one unless after is above
        // 0.
        var levels = Enumerable.Range(0, level + after + 1).Select(Cookie).ToList();
        GameManager.instance.allCookieFaLevels = levels;
        LevelSelectManager.cookieFaLevelcount = levels.Count;
        Player.CookieModeFaCompletedLevels.AddRange(levels.Take(done).Select(l => l.LevelId));
        // Sets the star count from StarScripts.totalStars after the completions are added, so
        // stars agree with the completed list.
        Player.StarCount = StarScripts.totalStars();
        // Tiles are numbered from 1, so level n is tile n+1.
        Do("MainMenuScript OnPointerDownPlay", "MainMenuScript SelectMode CookieMode", $"LevelTile {level + 1} LoadLevel");
        Engine.Run(1);
    }

    /// <summary>Drags each word on the plate, then waits for the popup.</summary>
    static void Say(params string[] words)
    {
        foreach (var word in words)
        {
            var used = new List<CookieLetter>();
            // Each letter takes the first plate cookie with that letter that has not been picked
            // yet, so a repeated letter uses two separate cookies. If the plate runs out of a
            // letter, First throws.
            foreach (char c in word) used.Add(LetterContainer.instance.allCookies.First(l => l.Letter == c && !used.Contains(l)));
            Do("drag " + string.Join(" ", used.Select(l => l.name)));
        }
        // The wait comes once, after all words, so the popup appears only after the last word.
        Engine.Run(2);
    }

    [Theory]
    [InlineData(0, true, 5)]
    [InlineData(60, false, 6)]
    public void ANewCookieLevelPaysCoinsAndBaghlava(int n, bool findKey, int coins)
    {
        // Completing the n levels before n makes level n new and the player's last.
        Play(n, n);
        Say(findKey ? new[] { "باد", "کتاب" } : new[] { "کتاب" });
        // The popup shows +5 at level 0 and +6 at level 60, plus two baghlava and no star.
        Assert.Equal(("+" + coins, "+2", ""), (Popup("addedCoin"), Popup("addedBaghlava"), Popup("addedStar")));
        // The key answer adds 4 coins outside the popup's amount: at level 0 with the key, 4 + 5 =
        // 9.
        Assert.Equal(((findKey ? 4 : 0) + coins, 2), (Player.CoinCount, Player.BaghlavaCount));
        Assert.Contains("c" + n, Player.CookieModeFaCompletedLevels);
        // The status is saved as JSON from level number to whether the key was found, for example
        // {"0":true}.
        Assert.Equal($"{{\"{n}\":{findKey.ToString().ToLower()}}}", ObscuredPrefs.GetString("cookieFaLevelStatus"));
        // The shop prompt is set only after level 0.
        Assert.Equal(n == 0 ? "promptShop" : "", PlayerPrefs.GetString("tutorialstate", ""));
    }

    // Donut play is not in this build: the popup opens as a level's end would open it.
    [Theory]
    [InlineData("DonutMode_1", 6)]
    [InlineData("BonzaMode", 5)]
    public void ADonutLevelPaysByItsAnswersAndLetters(string mode, int coins)
    {
        StartGame();
        GameManager.instance.allDonut1FaLevels = GameManager.instance.allBonzaFaLevels =
            new List<GeneralLevel> { new GeneralLevel { LevelId = "d1", Answers = new List<string> { "سیب", "باد", "کتاب" } } };
        LevelSelectManager.donut1FaLevelcount = LevelSelectManager.bonzaFaLevelcount = 1;
        Player.isBonza_Fa_Unlocked = true;
        Do("MainMenuScript OnPointerDownPlay", "MainMenuScript SelectMode " + mode, "LevelTile 1 LoadLevel");
        Engine.Run(1);
        // Activating the popup and running one frame makes it pay as it would at the end of a
        // level.
        Scenes.Find("LevelFinishPopup").SetActive(true);
        Engine.Frame();
        Assert.Equal((coins, 2), (Player.CoinCount, Player.BaghlavaCount));
        Assert.Contains("d1", mode == "BonzaMode" ? Player.BonzaModeFaCompletedLevels : Player.DonutMode1FaCompletedLevels);
    }

    /// <summary>A spin pays after 5 s the drawn prize, whose 60° sector it stops in, 7° clear of the edges.</summary>
    [Fact]
    public void AfterLevel4TheWheelPaysThePrizeOfTheSectorItStopsIn()
    {
        // Level index 3 is the fourth level; finishing it opens the wheel.
        Play(3, 3);
        Say("کتاب");
        var wheel = WheelOfChance.instance;
        Assert.True(Active("WheelOfChance.wheelContainer"));
        // Thirty spins cover a spread of random stops.
        for (int spin = 0; spin < 30; spin++)
        {
            int coins = Player.CoinCount, baghlava = Player.BaghlavaCount;
            Do("WheelOfChance RotateWheel");
            // Nothing is paid at 4.8 s; by 5.1 s the prize has been paid.
            Engine.Run(4.8f);
            Assert.Equal((coins, baghlava), (Player.CoinCount, Player.BaghlavaCount));
            Engine.Run(0.3f);
            float angle = wheel.wheel.transform.eulerAngles.z;
            // The sector index is angle / 60, and the stop must be at least 7° inside it. At 130°,
            // index 2 and 130 % 60 = 10 pass; the range bounds carry 0.1° of slack.
            var prize = wheel.allPrizes[(int)(angle / 60)];
            Assert.InRange(angle % 60, 6.9f, 53.1f);
            int Paid(PrizeTypes type) => prize.PrizeType == type ? prize.Amount : 0;
            Assert.Equal((coins + Paid(PrizeTypes.Coin), baghlava + Paid(PrizeTypes.Baghlava)), (Player.CoinCount, Player.BaghlavaCount));
            // The popup labels show the player's new totals, not the prize amount.
            Assert.Equal(("+" + Player.CoinCount, "+" + Player.BaghlavaCount), (Popup("addedCoin"), Popup("addedBaghlava")));
            // The wheel closes within about two more seconds; ShowWheel reopens it for the next
            // spin.
            Engine.Run(2.1f);
            Assert.False(Active("WheelOfChance.wheelContainer"));
            wheel.ShowWheel();
        }
    }

    [Fact]
    public void Level20EndsASeasonWithAStar()
    {
        // Level index 19 is the 20th level, the last of a season.
        Play(19, 19);
        Say("کتاب");
        Assert.Equal(("+1", 1), (Popup("addedStar"), Player.StarCount));
        Assert.True(Active("LevelFinishPopup.seasonFinishText"));
        Assert.False(Active("SharedCookieScripts.videoButton"));
    }

    [Fact]
    public void Level40ShowsThePrizeThatPaysScaledCoins()
    {
        Play(39, 39);
        Say("کتاب");
        Assert.False(Active("LevelFinishCharacter.character"));
        int coins = Player.CoinCount;
        // Tapping the prize pays 16 to 24 coins, and the popup adds that to the level's own 5.
        Do("tap LevelFinishCharacter.prize");
        Assert.InRange(Player.CoinCount - coins, 16, 24);
        Assert.Equal("+" + (Player.CoinCount - coins + 5), Popup("addedCoin"));
    }

    [Fact]
    public void Level8PlaysItsStoryAndMovesToTheNextEpisode()
    {
        // Opening the eighth level starts its story, beginning with the time text.
        Play(7, 7);
        Assert.Equal("صبح".faConvert(), TextOf("StoryTeller.timeText"));
        Engine.Run(1);
        Assert.Contains("\n", TextOf("StoryTeller.bubbleText"));
        Do("tap StoryTeller.invisibleNextButton");
        var left = StoryTeller.instance.charactersLMR[0];
        Assert.True(left.gameObject.activeSelf && left.sprite == StoryTeller.instance.maziyarSprites[0]);
        Assert.Equal("مازیار".faConvert(), TextOf("StoryTeller.charactersLMRNameText 0"));
        Do("StoryTeller HideStory");
        Assert.False(Active("StoryTeller.storyContainers") || Active("StoryTeller.skipButton"));
        Say("کتاب");
        // Finishing the level after the story moves the saved episode from 0 to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("currentEpisode", 0));
    }

    [Fact]
    public void AVideoDoublesTheCoinRewardOnce()
    {
        Play(0, 0);
        Say("کتاب");
        Assert.True(Active("SharedCookieScripts.videoButton"));
        // The ad is shown directly; the next-level button stays hidden until the following frame,
        // when the 5 coins become 10.
        TaplighManager.instance.showAd();
        Assert.False(Active("LevelFinishPopup.nextLevelButton"));
        Engine.Frame();
        Assert.Equal((10, "+10"), (Player.CoinCount, Popup("addedCoin")));
        Assert.True(Active("LevelFinishPopup.nextLevelButton") && !Active("SharedCookieScripts.videoButton"));
        // A second ad pays nothing more, so the doubling happens once.
        Do("TaplighManager showAd");
        Assert.Equal(10, Player.CoinCount);
    }

    [Fact]
    public void ACompletedLevelPaysNothingAndTheNextAfterTheLastShowsTheAllDonePanel()
    {
        // Level 0 is already completed and a level 1 follows it. Replaying pays no popup coins,
        // but the key answer still adds its 4.
        Play(0, 1, 1);
        Say("باد", "کتاب");
        Assert.Equal("", Popup("addedCoin"));
        Assert.Equal((4, 0, 1), (Player.CoinCount, Player.BaghlavaCount, Player.CookieModeFaCompletedLevels.Count));
        // Finishing level 1 does not open the all-done panel; asking for a level after the last
        // one does.
        Do("CookieGameplayScripts LoadNextLevel");
        Say("کتاب");
        Assert.False(Active("PopupManager.allLevelsFinishedPanel"));
        Do("CookieGameplayScripts LoadNextLevel");
        Assert.True(Active("PopupManager.allLevelsFinishedPanel"));
    }
}
