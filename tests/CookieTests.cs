/*
 * Plays the cookie word mode end to end through the level select and the CookieMode scene, then
 * asserts on the state its scripts expose. Each test starts a game, hands in a few levels, marks
 * the first few completed by id, and plays through Do commands (taps on named methods, key
 * presses, letter drags, waits), with Engine.Run advancing game time between steps. Drag spells a
 * word by dragging the plate's cookies, and Tiles turns the grid into a string of x and dot. Some
 * tests call Engine.Reset and Play again to check what a level carries over to the next start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Level select and the CookieMode scene, on cookie levels the test hands in (the packs are hidden).</summary>
public class CookieTests : GameTest
{
    /// <summary>
    /// Properties rather than fields, so each read takes the instance of the scene now loaded,
    /// which changes with every level load.
    /// </summary>
    static CookieGameplayScripts Game => CookieGameplayScripts.instance;
    static System.Collections.Generic.List<CookieLetter> Plate => LetterContainer.instance.allCookies;
    static bool Active(string name) => Scenes.Find(name).activeInHierarchy;
    /// <summary>
    /// One character per cell in sortedCookieTiles order; "x..xx" means cells 1, 4 and 5 are
    /// discovered and 2 and 3 are still hidden.
    /// </summary>
    static string Tiles => string.Concat(TileManager.instance.sortedCookieTiles.Select(t => t.isDiscovered ? "x" : "."));

    /// <summary>Hands in 3 levels, the first `done` completed, and taps a tile of CookieMode's level select.</summary>
    void Play(int tile = 1, int done = 0)
    {
        StartGame();
        HandInCookieLevels(3);
        // Completed levels are kept by id, "c0" up to "c{done-1}"; with done 1 and tile 2, the
        // loaded level is "c1", as the test below asserts.
        Player.CookieModeFaCompletedLevels.AddRange(Enumerable.Range(0, done).Select(n => "c" + n));
        Do("MainMenuScript OnPointerDownPlay", "MainMenuScript SelectMode CookieMode", $"LevelTile {tile} LoadLevel");
        // Runs a second so the scene load, which the host carries out at the end of a frame, has
        // finished before the test reads CookieMode's objects.
        Engine.Run(1);
    }

    /// <summary>Back to the main menu, then the tile of CookieMode's level select.</summary>
    void PlayFromTheMenu(int tile)
    {
        // Two Escape presses with no wait between fall inside the two-second window that the last
        // test shows returns to the main menu.
        Do("key Escape", "key Escape", "MainMenuScript OnPointerDownPlay", "MainMenuScript SelectMode CookieMode", $"LevelTile {tile} LoadLevel");
        Engine.Run(1);
    }

    /// <summary>
    /// Takes the first cookie on the plate carrying each character, so a word that repeats a letter
    /// would drag the same cookie twice.
    /// </summary>
    void Drag(string word) => Do("drag " + string.Join(" ", word.Select(c => Plate.First(l => l.Letter == c).name)));

    [Fact]
    public void LevelSelectLaysATileALevelByItsState()
    {
        StartGame();
        HandInCookieLevels(42);
        // With levels c0 to c39 completed, tile 41 is the current level and tile 42 is locked;
        // only status index 0 is set, so tile 1 shows the complete background while tile 2, though
        // completed, shows the incomplete one.
        Player.CookieModeFaCompletedLevels.AddRange(Enumerable.Range(0, 40).Select(n => "c" + n));
        GameManager.instance.cookieFaLevelStatus[0] = true;
        Do("MainMenuScript OnPointerDownPlay", "MainMenuScript SelectMode CookieMode");
        LevelTile Tile(int n) => Scenes.Find("LevelTile " + n).GetComponent<LevelTile>();
        int[] Where(System.Func<LevelTile, bool> f) => Enumerable.Range(1, 42).Where(n => f(Tile(n))).ToArray();
        Assert.Same(Tile(1).completeBG, Tile(1).colorBackground.sprite);
        Assert.Same(Tile(2).inCompleteBG, Tile(2).colorBackground.sprite);
        Assert.Equal(new[] { 41 }, Where(t => t.IsCurrentLevel));
        Assert.Equal(new[] { 42 }, Where(t => t.IsLocked));
        // Every eighth tile from 4 is a wheel and every eighth from 8 a story, except tile 40,
        // which is a present instead.
        Assert.Equal(new[] { 4, 12, 20, 28, 36 }, Where(t => t.IsWheel));
        Assert.Equal(new[] { 8, 16, 24, 32 }, Where(t => t.IsStory));
        Assert.Equal(new[] { 40 }, Where(t => t.IsPresent));
        Assert.Same(Tile(40).presentSymbol, Tile(40).symbol.sprite);
        Do("LevelTile 42 LoadLevel");
        Engine.Run(1);
        // Tapping the locked tile loads nothing, so the scene stays MainMenu.
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    /// <summary>In a Persian game the English cookie mode takes the English pack (hidden in this build, so empty), not the Persian levels.</summary>
    [Fact]
    public void AnEnglishCookieModeTakesTheEnglishPack()
    {
        StartGame();
        HandInCookieLevels(3);
        Player.isCookie_En_Unlocked = true;
        Do("MainMenuScript ChangeLanguage CookieMode", "MainMenuScript OnPointerDownPlay", "MainMenuScript SelectMode CookieMode", "LevelTile 1 LoadLevel");
        Engine.Run(1);
        Assert.Empty(Game.allCookieLevels);
    }

    [Fact]
    public void AnEnglishLevelsStatusIsKeptApartFromThePersian()
    {
        StartGame();
        // Saving with "En" writes only the English list; re-reading the statuses must still leave
        // the Persian list empty.
        GameManager.instance.SaveCookieLevelStatus(0, true, "En");
        Assert.Empty(GameManager.instance.cookieFaLevelStatus);
        GameManager.instance.GetCookieLevelStatus();
        Assert.Empty(GameManager.instance.cookieFaLevelStatus);
        Assert.True(GameManager.instance.cookieEnLevelStatus[0]);
    }

    [Fact]
    public void TheCurrentTileLoadsItsLevelPlateShownGridHidden()
    {
        Play(2, done: 1);
        Assert.Equal("CookieMode", SceneManager.GetActiveScene().name);
        Assert.Equal("c1", Game.levelScript.currentLevel.LevelId);
        // The plate's letters are sorted before comparing, so their order on the ring does not
        // matter.
        Assert.Equal("بدسی", string.Concat(Plate.Select(c => TextOf(c.name)).OrderBy(c => c)));
        Assert.All(TileManager.instance.allTiles, t => Assert.Equal("", TextOf(t.name)));
        Assert.Equal(Player.CoinCount.ToString(), TextOf("CookieGameplayScripts.txtCoinCount"));
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
    }

    /// <summary>Found first where it is no key answer, "سبد" still pays as the key answer of a later level, once.</summary>
    [Fact]
    public void AKeyAnswerRevealsItsCellsAndPaysOnceEver()
    {
        Play(1, done: 2);
        // With level c0's key answers cleared, "سبد" is found there as a plain word and pays
        // nothing; on c1 it is a key answer and pays 4 coins, and on c2 it pays nothing again.
        Game.levelScript.currentLevel.KeyAnswers.Clear();
        Drag("سبد");
        // The coins are added only after a delay, so the count is read after 1.1 s.
        Engine.Run(1.1f);
        Assert.Equal(0, Player.CoinCount);
        PlayFromTheMenu(2);
        Drag("سبد");
        Assert.Equal("x..xx", Tiles);
        // The fifth cell shows the word's last letter once the word reveals it.
        Assert.Equal("د", TextOf("CookieTile 5"));
        Assert.True(Game.levelLog.CookieAnswerLogs.Single().IsCorrect);
        Assert.Equal("خوبه".faConvert(), BravoScript.instance.bravoText.text);
        Engine.Run(1.1f);
        Assert.Equal(4, Player.CoinCount);
        Assert.Equal("4", TextOf("CookieGameplayScripts.txtCoinCount"));
        PlayFromTheMenu(3);
        Drag("سبد");
        Engine.Run(1.1f);
        Assert.Equal(4, Player.CoinCount);
    }

    /// <summary>CheckForCorrectAnswer's branches on the last level (none done) or an earlier one: cells, log, cup, feedback.</summary>
    [Theory]
    [InlineData(0, "سیب", "xxx..", true, 0, "correct")]
    [InlineData(0, "سیب سیب", "xxx..", false, 0, "hint")]
    [InlineData(0, "سی", ".....", false, 0, "wrong")]
    [InlineData(0, "بید", ".....", null, 1, "dummyAnswer")]
    [InlineData(0, "بید بید", ".....", null, 1, "hint")]
    [InlineData(2, "بید", ".....", null, 0, "hint")]
    public void EachWordGetsItsFeedback(int done, string words, string tiles, bool? logged, int cup, string feedback)
    {
        Play(1, done);
        foreach (var word in words.Split(' ')) Drag(word);
        Assert.Equal(tiles, Tiles);
        // Null means no answer log at all: a dummy answer ("بید" on the last level) fills the cup
        // without logging, while finding "سیب" twice logs the second find as incorrect.
        Assert.Equal(logged, Game.levelLog.CookieAnswerLogs.LastOrDefault()?.IsCorrect);
        Assert.Equal(cup, PlayerPrefs.GetInt("dummyAnswerCounter", 0));
        // Each cookie of the last word must carry the feedback sprite, named after the
        // CookieGameplayScripts field, e.g. "CookieGameplayScripts.hintCookieSprite".
        foreach (var c in words.Split(' ').Last()) Assert.Equal($"CookieGameplayScripts.{feedback}CookieSprite",
            Plate.First(l => l.Letter == c).GetComponent<SpriteRenderer>().sprite.name);
        if (words == "سیب سیب") Assert.Equal("قبلا پیدا شده".faConvert(), BravoScript.instance.bravoText.text);
    }

    [Fact]
    public void TheFullCupShakesAndReleasesItsCountInCoins()
    {
        // Nine plus one dummy answer gives a full cup of 10, which shakes and, on release, pays
        // those 10 coins.
        PlayerPrefs.SetInt("dummyAnswerCounter", 9);
        Play();
        Drag("بید");
        Assert.True(CupDummyAnswer.instance.isShaking);
        Do("CupDummyAnswer ReleasePrize");
        Engine.Run(3);
        Assert.Equal(10, Player.CoinCount);
        // The default of -1 tells a stored zero apart from a deleted key.
        Assert.Equal(0, PlayerPrefs.GetInt("dummyAnswerCounter", -1));
    }

    [Fact]
    public void HelpRevealsTheFirstHiddenCellForFiftyCoinsAndShuffleKeepsTheRing()
    {
        Play(1, done: 1);
        // Three helps at 50 coins take 199 to 49 and reveal cells 1 to 3, which completes "سیب";
        // the fourth cannot pay 50, so it opens the quick shop and reveals nothing.
        Player.CoinCount = 199;
        Do("CookieHelpScript GetHelp", "CookieHelpScript GetHelp", "CookieHelpScript GetHelp");
        Assert.Equal(49, Player.CoinCount);
        Assert.Equal("xxx..", Tiles);
        Assert.Contains("سیب", Game.playerCorrectAnswers);
        Do("CookieHelpScript GetHelp");
        Assert.True(Active("QuickShopScript.quickShopNormalPanel"));
        Assert.Equal("xxx..", Tiles);
        // A set of positions, so the check passes when the shuffle only swaps cookies among the
        // ring's places.
        var ring = Plate.Select(c => c.transform.localPosition).ToHashSet();
        Do("CookieHelpScript ShuffleCookies");
        Engine.Run(0.5f);
        Assert.Equal(ring, Plate.Select(c => c.transform.localPosition).ToHashSet());
    }

    /// <summary>The finish rule: every cell, or on the last level every non-key cell; the popup opens 1.5 s later.</summary>
    [Theory]
    [InlineData(0, "سیب", true)]
    [InlineData(1, "سیب", false)]
    [InlineData(1, "سیب سبد", true)]
    public void TheLevelFinishesWhenItsCellsAreRevealed(int done, string words, bool finished)
    {
        Play(1, done);
        foreach (var word in words.Split(' ')) Drag(word);
        // Nothing at 1.4 s and the popup at 1.6 s pins its opening to the 1.5 s delay.
        Engine.Run(1.4f);
        Assert.False(Active("LevelFinishPopup"));
        Engine.Run(0.2f);
        Assert.Equal(finished, Active("LevelFinishPopup"));
    }

    [Fact]
    public void TheLastLevelsCellsSurviveARestartUntilItIsFinished()
    {
        Play();
        Drag("سبد");
        // Reset and Play again stand for a restart; the cells found before it come back, and
        // finishing the level empties "savedDiscovered".
        Engine.Reset();
        Play();
        Assert.Equal("x..xx", Tiles);
        Assert.Contains("سبد", Game.playerCorrectAnswers);
        Drag("سیب");
        Engine.Run(2);
        Assert.True(Active("LevelFinishPopup"));
        Assert.Equal("", PlayerPrefs.GetString("savedDiscovered"));
    }

    [Fact]
    public void ALastLevelLeftBeforeItsPopupFinishesOnReturn()
    {
        Play();
        Drag("سیب");
        Engine.Reset();
        Play();
        Engine.Run(1.5f);
        Assert.True(Active("LevelFinishPopup"));
        // Completing on return records c0 once, not a second time.
        Assert.Equal(new[] { "c0" }, Player.CookieModeFaCompletedLevels);
    }

    /// <summary>The key answer, dragged behind the open popup, starts a second finish; Next before it ends moves on.</summary>
    [Fact]
    public void ASecondFinishDoesNotFinishTheNextLevel()
    {
        Play();
        Drag("سیب");
        Engine.Run(1.6f);
        Drag("سبد");
        Do("CookieGameplayScripts LoadNextLevel");
        // 1.6 s after Next is past the second finish's 1.5 s delay, so a popup now could only come
        // from it.
        Engine.Run(1.6f);
        Assert.False(Active("LevelFinishPopup"));
        Assert.Equal(new[] { "c0" }, Player.CookieModeFaCompletedLevels);
    }

    [Theory]
    [InlineData(0.5f, "MainMenu")]
    [InlineData(2.5f, "CookieMode")]
    public void EscapeTwiceWithinTwoSecondsReturnsToTheMainMenu(float gap, string scene)
    {
        Play();
        // A 0.5 s gap falls within the two-second window and returns to MainMenu; 2.5 s falls
        // outside it and stays in CookieMode.
        Do("key Escape", $"wait {gap}", "key Escape");
        Engine.Run(0.5f);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }
}
