/*
 * Drives the Gameplay scene through the main menu for the donut and bonza modes, on two levels
 * built in the test rather than read from a pack. Each test calls Play, which starts the game,
 * then overwrites the level lists, level counts and unlock flags on GameManager,
 * LevelSelectManager and Player. Play then sends the menu commands in order and runs the engine
 * until the Gameplay scene is active. The assertions read the gameplay, popup, zoom and stage
 * objects found by name. The stage test moves the process time zone so the local hour is a chosen
 * one, and restores it before reading the stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Level_Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The Gameplay scene of donut and bonza, on two levels the test hands in (the packs are hidden).</summary>
public class DonutTests : GameTest
{
    /// <summary>
    /// Splits the words by position: even indexes become answers and odd ones their hints. So
    /// Level("d1", 0, a, b, c, d) has answers a, c and hints b, d, and an odd-length list leaves
    /// its last answer without a hint.
    /// </summary>
    static GeneralLevel Level(string id, int number, params string[] words) => new GeneralLevel
    {
        LevelId = id, LevelNumber = number,
        Answers = words.Where((w, i) => i % 2 == 0).ToList(), Hints = words.Where((w, i) => i % 2 == 1).ToList()
    };

    /// <summary>
    /// d1 has two answer-hint pairs and d2 has one, which gives the total of two levels that the
    /// totalNumberOfLevels asserts expect.
    /// </summary>
    readonly List<GeneralLevel> levels = new List<GeneralLevel> { Level("d1", 0, "سیب", "میوه", "باد", "هوا"), Level("d2", 1, "کتاب", "خواندنی") };

    static GeneralLevelScript LevelScript => GeneralGameplayScripts.instance.levelScript;
    /// <summary>
    /// activeInHierarchy is false when the object or any of its parents is inactive.
    /// </summary>
    static bool Active(string name) => Scenes.Find(name).activeInHierarchy;

    /// <summary>Hands the levels in, chooses the mode on the main menu and taps the level's tile.</summary>
    void Play(string mode, int tile = 1)
    {
        StartGame();
        // Donut 1 and bonza get the same list, and all three counts match it, so whichever mode is
        // chosen finds these two levels.
        GameManager.instance.allDonut1FaLevels = GameManager.instance.allBonzaFaLevels = levels;
        LevelSelectManager.donut1FaLevelcount = LevelSelectManager.donut2FaLevelcount = LevelSelectManager.bonzaFaLevelcount = levels.Count;
        Player.isDonut2_Fa_Unlocked = Player.isBonza_Fa_Unlocked = true;
        // Marks the levels before the tapped tile as completed; for tile 2, d1 is completed and d2
        // opens.
        Player.DonutMode1FaCompletedLevels.AddRange(levels.Take(tile - 1).Select(l => l.LevelId));
        // A distinctive coin count that the gameplay coin label is checked against.
        Player.CoinCount = 321;
        // The order matters: play opens mode select, the mode picks the level list, and the tile
        // loads its level.
        Do("MainMenuScript OnPointerDownPlay", "MainMenuScript SelectMode " + mode, $"LevelTile {tile} LoadLevel");
        Engine.Run(1);
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ADonutTileLoadsTheGameplaySceneAtItsLevel()
    {
        Play("DonutMode_1", 2);
        var gameplay = GeneralGameplayScripts.instance;
        Assert.Equal("d2", LevelScript.currentLevel.LevelId);
        Assert.Equal("donut", gameplay.donut.name);
        // Loading must leave the donut at the scale recorded as its original.
        Assert.Equal(gameplay.donut.transform.localScale, gameplay.donutOriginalScale);
        Assert.Equal(2, gameplay.totalNumberOfLevels);
        Assert.Equal("321", TextOf("GeneralGameplayScripts.txtCoinCount"));
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
    }

    [Fact]
    public void MeaningBoxesShowTheLevelsHintsAndHideTheRest()
    {
        Play("DonutMode_1");
        // For d1, box 1 holds its second hint. The label is compared after faConvert, the form the
        // text ends up in.
        Do("DonutGameplayScripts FillMeaningBoxes");
        Assert.Equal("هوا".faConvert(), TextOf("DonutGameplayScripts.meaningBoxes 1"));
        // Loading d2 directly and refilling shows its single hint in box 0 and leaves just that
        // one box active.
        DonutGameplayScripts.instance.LoadNextDonutLevel();
        Do("DonutGameplayScripts FillMeaningBoxes");
        Assert.Equal("خواندنی".faConvert(), TextOf("DonutGameplayScripts.meaningBoxes 0"));
        Assert.Single(DonutGameplayScripts.instance.meaningBoxes, b => b.gameObject.activeSelf);
        Do("DonutGameplayScripts CloseMeaningsPanel");
        Assert.False(Active("DonutGameplayScripts.meaningPanel"));
    }

    [Theory]
    [InlineData("DonutMode_1", true)]
    [InlineData("DonutMode_2", false)]
    public void OnlyDonutMode1ShowsTheMeaningHint(string mode, bool shown)
    {
        Play(mode);
        Assert.Equal("d1", LevelScript.currentLevel.LevelId);
        Assert.Equal(shown, Active("HintScript.meaningHint"));
    }

    /// <summary>In a Persian game the English donut mode takes the English pack (hidden in this build, so empty), not the Persian levels.</summary>
    [Fact]
    public void AnEnglishDonutModeTakesTheEnglishPack()
    {
        // Only the Persian donut 1 list is set, and donut 1's language is switched to English
        // before the mode is chosen.
        StartGame();
        GameManager.instance.allDonut1FaLevels = levels;
        LevelSelectManager.donut1FaLevelcount = levels.Count;
        Player.isDonut1_En_Unlocked = true;
        Do("MainMenuScript ChangeLanguage DonutMode_1", "MainMenuScript OnPointerDownPlay", "MainMenuScript SelectMode DonutMode_1", "LevelTile 1 LoadLevel");
        Engine.Run(1);
        // An empty level list shows the English pack was taken instead of the Persian levels
        // handed in.
        Assert.Empty(DonutGameplayScripts.instance.allDonutLevels);
        Assert.Equal(EnumHelpers.Lang.En, GameManager.instance.selectedLang);
    }

    [Fact]
    public void TheNextLevelLoadsUntilNoneIsLeft()
    {
        Play("DonutMode_1");
        // Returns true while a next level exists. On the last level it returns false, stays on d2
        // and opens the all-levels-finished panel.
        Assert.True(DonutGameplayScripts.instance.LoadNextDonutLevel());
        Assert.Equal("d2", LevelScript.currentLevel.LevelId);
        Assert.False(Active("PopupManager.allLevelsFinishedPanel"));
        Assert.False(DonutGameplayScripts.instance.LoadNextDonutLevel());
        Assert.Equal("d2", LevelScript.currentLevel.LevelId);
        Assert.True(Active("PopupManager.allLevelsFinishedPanel"));
    }

    [Fact]
    public void FrameZoomOpensAndClosesItsFrame()
    {
        Play("DonutMode_1");
        Do("FrameZoom ZoomFrame");
        Assert.True(Active("FrameZoom.ZoomedFrame") && Active("FrameZoom.transparentPanel"));
        Do("FrameZoom ExitZoom");
        Assert.False(Active("FrameZoom.ZoomedFrame") || Active("FrameZoom.transparentPanel"));
    }

    [Fact]
    public void BonzaLoadsItsLevelWithoutTheDonutPanelOrFrameZoom()
    {
        Play("BonzaMode");
        Assert.Equal("d1", LevelScript.currentLevel.LevelId);
        Assert.Equal(2, GeneralGameplayScripts.instance.totalNumberOfLevels);
        // In bonza, both the FrameZoom and the DonutGameplayScripts objects stay inactive.
        Assert.False(Active("FrameZoom") || Active("DonutGameplayScripts"));
    }

    /// <summary>The clock's hour is set through the time zone: noon is day, midnight night.</summary>
    [Theory]
    [InlineData(12, false)]
    [InlineData(0, true)]
    public void TheStageFollowsTheHour(int hour, bool night)
    {
        var zone = Environment.GetEnvironmentVariable("TZ");
        // Picks a whole-hour offset in -12..11 that turns the current UTC hour into the wanted
        // one. For hour 0 at UTC 15: (0 - 15) % 24 = -15, because C# keeps the sign, then (-15 +
        // 36) % 24 = 21, and 21 - 12 = 9, so UTC+9. The +36 keeps the sum positive.
        int offset = ((hour - DateTime.UtcNow.Hour) % 24 + 36) % 24 - 12;
        // Etc zone names use the inverted POSIX sign, so UTC+9 is written Etc/GMT-9.
        Environment.SetEnvironmentVariable("TZ", offset == 0 ? "Etc/GMT" : $"Etc/GMT{(offset > 0 ? "-" : "+")}{Math.Abs(offset)}");
        // Without clearing the cache, DateTime.Now would keep using the previous local zone.
        TimeZoneInfo.ClearCachedData();
        try
        {
            // Confirms the zone took effect before the game reads the hour.
            Assert.Equal(hour, DateTime.Now.Hour);
            Play("DonutMode_1");
        }
        finally
        {
            // Restored in finally, so a failure here cannot carry the changed zone into later
            // tests.
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
        var stages = Scenes.Find("StageManager").GetComponent<StageManager>();
        Assert.Equal(night, stages.stageContainer.transform.GetChild(0).name.Contains("night"));
        Assert.Same(night ? stages.nightClip : stages.dayClip, stages.audioSource.clip);
        Assert.True(stages.audioSource.isPlaying);
        // The night tint is a Color32 converted to Color, so it compares in the same float form as
        // the renderer's color.
        Assert.Equal(night ? (Color)new Color32(229, 225, 255, 255) : Color.white, stages.donutCharacter.GetComponent<SpriteRenderer>().color);
    }
}
