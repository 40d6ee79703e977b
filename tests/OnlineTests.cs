/*
 * Plays the online duel scene opened from MainMenuScript LoadOnlineMode on its shipped puzzles.
 * Open starts the game, sets coins, loads the mode and, when given a puzzle id that is not already
 * shown, moves to the next puzzle. Drag picks cookies off the plate and sends one drag command.
 * The static helpers read the shown puzzle, plate, score bar, answer logs and answer count from
 * the singletons. Time passes through Engine.Run, and some tests write scores, timers or opponent
 * settings directly before running a frame to reach a state.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Level_Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The online duel (OnlineGameplay scene) on the shipped online puzzles.</summary>
public class OnlineTests : GameTest
{
    static OnlineGameplayScripts Online => OnlineGameplayScripts.instance;
    /// <summary>
    /// The shown puzzle is the entry at levelIndex in the round's current list.
    /// </summary>
    static CookieLevel Shown => Online.onlineLevelScript.currentLevels[Online.levelIndex];
    static List<CookieLetter> Plate => LetterContainer.instance.allCookies;
    static bool Active(string name) => Scenes.Find(name).activeInHierarchy;
    /// <summary>
    /// Cuts a fixed prefix off the sprite name and gives null when no sprite is set; null means the
    /// cookie is not marked.
    /// </summary>
    static string Sprite(CookieLetter k) => k.GetComponent<SpriteRenderer>().sprite?.name.Substring(22);
    static float Bar => Online.playerScoreBar.GetComponent<Image>().fillAmount;
    /// <summary>
    /// Answer logs for the puzzle shown now, not for the whole round.
    /// </summary>
    static List<CookieAnswerLog> Logs => Online.levelLogs[Online.levelIndex].CookieAnswerLogs;
    static string Count => TextOf("OnlineHelpScript.answerCountText");

    /// <summary>Opens the duel from the main menu; puzzleId: the plate turned to that puzzle.</summary>
    void Open(string puzzleId = null, int coins = 0)
    {
        StartGame();
        Player.CoinCount = coins;
        Do("MainMenuScript LoadOnlineMode");
        Engine.Run(0.1f);
        // One NextCookieLevel is enough because the round holds two puzzles.
        if (puzzleId != null && Shown.LevelId != puzzleId) Do("OnlineGameplayScripts NextCookieLevel");
    }

    /// <summary>The finger runs over one cookie a letter of the word.</summary>
    static List<CookieLetter> Drag(string word)
    {
        var picked = new List<CookieLetter>();
        // Picks a different cookie for each repeated letter, the same way Say does in the
        // level-finish tests.
        foreach (var c in word) picked.Add(Plate.First(k => k.Letter == c && !picked.Contains(k)));
        Do("drag " + string.Join(" ", picked.Select(k => k.name)));
        return picked;
    }

    /// <summary>The plate holds the letters of each of the shown puzzle's words.</summary>
    static void AssertPlateShowsItsPuzzle() =>
        Assert.All(Shown.DummyAnswers, w => Assert.All(w, c => Assert.True(Plate.Count(k => k.Letter == c) >= w.Count(x => x == c))));

    [Fact]
    public void TheDuelOpensWithTwoPuzzlesAndTheFirstOnThePlate()
    {
        Open();
        Assert.Equal("OnlineGameplay", SceneManager.GetActiveScene().name);
        // The round holds two different puzzles.
        Assert.Equal(2, Online.onlineLevelScript.currentLevels.Select(l => l.LevelId).Distinct().Count());
        Assert.Equal(0, Online.levelIndex);
        AssertPlateShowsItsPuzzle();
        Assert.Equal("120", TextOf("TimerScript"));
        Engine.Run(1.5f);
        // The timer starts at 120 and counts whole seconds: after 1.5 s it shows 119.
        Assert.Equal("119", TextOf("TimerScript"));
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
    }

    [Fact]
    public void AListedWordScoresByItsLength()
    {
        Open("online-1");
        Drag("انار");
        // A four-letter word scores 28 and a three-letter word 18, as the tests below rely on.
        Assert.Equal("28", TextOf("OnlineGameplayScripts.playerScoreText"));
        Assert.True(Logs.Single(l => l.UserAnswer == "انار").IsCorrect);
        Engine.Run(0.3f);
        // With the opponent at zero the bar fills completely once it settles.
        Assert.Equal(1f, Bar, 3);
    }

    [Theory]
    [InlineData("ران", "hintCookieSprite")]
    [InlineData("نرا", "wrongCookieSprite")]
    public void ARepeatOrAnUnlistedWordDoesNotScore(string word, string sprite)
    {
        Open("online-1");
        Drag("ران");
        var picked = Drag(word);
        // After the first word's 18, a repeat earns nothing and shows the hint sprite; an unlisted
        // word earns nothing and shows the wrong sprite.
        Assert.Equal(18, Online.playerScore);
        Assert.False(Logs.Last().IsCorrect);
        Assert.All(picked, k => Assert.Equal(sprite, Sprite(k)));
    }

    [Fact]
    public void TheOpponentScoresOverTimeAndTheBarFollows()
    {
        Open("online-1");
        Drag("باران");
        OpponentScript.instance.mediumOp[2] = 1f; // every wait scores
        Engine.Run(5f);
        var answers = OpponentScript.instance.opponentAnswers;
        Assert.NotEmpty(answers);
        Assert.All(answers, a => Assert.Contains(a, Online.allAnswers));
        // The opponent's label equals CalculateScore summed over its answers, and every answer is
        // one of the round's listed words.
        Assert.Equal(answers.Sum(Online.CalculateScore).ToString(), TextOf("OnlineGameplayScripts.opponentScoreText"));
        Online.isPause = true; // no new answer while the bar settles
        Engine.Run(0.3f);
        // The bar is the player's share of the total: the five-letter word's 40 over 40 plus the
        // opponent's score.
        Assert.Equal(40f / (40 + Online.opponentScore), Bar, 3);
    }

    [Theory]
    [InlineData(10, 200, 0)]
    [InlineData(16, 140, 1)]
    [InlineData(16, 139, 0)]
    [InlineData(46, 120, 1)]
    [InlineData(46, 119, 0)]
    [InlineData(91, 115, 1)]
    [InlineData(91, 114, 0)]
    public void TheOpponentEasesAtACheckpointWhenItLeads(float seconds, int opponent, int easier)
    {
        Open();
        var op = OpponentScript.instance;
        op.timer = seconds;
        op.secondIntervalOp = seconds > 45;
        op.thirdIntervalOp = seconds > 90;
        Online.playerScore = 100;
        Online.opponentScore = opponent;
        // One frame lets the opponent check the checkpoint and pick its index.
        Engine.Frame();
        Assert.Equal(easier, op.opponentIndex);
    }

    [Fact]
    public void AtZeroTheRoundEndsWithBothScores()
    {
        Open("online-1");
        Drag("بار");
        Online.opponentScore = 40;
        TimerScript.instance.timer = 0.5f;
        Engine.Run(1);
        Assert.True(Active("TimerScript.finishPopup"));
        Assert.Equal("0", TextOf("TimerScript"));
        // The end text carries the player's 18 and the opponent's 40 in Persian digits, on
        // separate lines.
        Assert.Matches("۱۸.*\n.*۴۰", TextOf("TimerScript.finishPopupText"));
        var opponentTime = OpponentScript.instance.timer;
        // After the end, drags do not score and the opponent's timer stays where it stopped.
        Drag("باران");
        Engine.Run(5);
        Assert.Equal(18, Online.playerScore);
        Assert.Equal(opponentTime, OpponentScript.instance.timer);
    }

    [Fact]
    public void TheAnswerCountIsPerPuzzleAndThePuzzlesWrap()
    {
        Open(null, 50);
        Do("OnlineHelpScript ShowAnswerCount");
        // The answer count costs 20 coins, 50 down to 30, and shows found over total for the shown
        // puzzle; finding the same word twice counts once.
        Assert.Equal(30, Player.CoinCount);
        Assert.False(Active("OnlineHelpScript.lockImage"));
        Assert.Equal("0/6", Count);
        Drag(Shown.DummyAnswers[0]);
        Drag(Shown.DummyAnswers[0]);
        Assert.Equal("1/6", Count);
        // Previous from index 0 wraps to 1 and Next from 1 wraps back to 0; each puzzle keeps its
        // own count.
        Do("OnlineGameplayScripts PreviousCookieLevel");
        Assert.Equal(1, Online.levelIndex);
        AssertPlateShowsItsPuzzle();
        Assert.Equal("0/6", Count);
        Do("OnlineGameplayScripts NextCookieLevel");
        Assert.Equal(0, Online.levelIndex);
        AssertPlateShowsItsPuzzle();
        Assert.Equal("1/6", Count);
    }

    [Fact]
    public void AWordOnlyTheOtherPuzzleListsCountsForThatPuzzle()
    {
        Open("online-1", 20);
        // The extra word is listed only by online-2, so finding it while online-1 is shown leaves
        // 0/6 there and makes online-2 read 1/7.
        Online.onlineLevelScript.currentLevels.Single(l => l.LevelId == "online-2").DummyAnswers.Add("بنا");
        Do("OnlineHelpScript ShowAnswerCount");
        Drag("بنا");
        Assert.Equal("0/6", Count);
        Do("OnlineGameplayScripts NextCookieLevel");
        Assert.Equal("1/7", Count);
    }

    /// <summary>A word both puzzles list counts for the first; the second's hint, still on, then has no word left and takes no coins.</summary>
    [Fact]
    public void AHintWithNoWordLeftTakesNoCoins()
    {
        Open(null, 30);
        var second = Online.onlineLevelScript.currentLevels[1];
        // Sharing the second puzzle's first word with the first puzzle means that word counts for
        // the first once all the second's words are dragged.
        Online.onlineLevelScript.currentLevels[0].DummyAnswers.Add(second.DummyAnswers[0]);
        Do("OnlineGameplayScripts NextCookieLevel");
        foreach (var word in second.DummyAnswers) Drag(word);
        Engine.Run(1);
        Assert.True(OnlineHelpScript.instance.hintButton.interactable);
        Do("OnlineHelpScript ShowHint");
        Assert.Equal(30, Player.CoinCount);
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
    }

    [Theory]
    [InlineData(30, 0)]
    [InlineData(19, 19)]
    public void TheHintHighlightsTheLettersOfOneUnfoundWord(int coins, int left)
    {
        Open("online-1", coins);
        Drag("باران");
        Engine.Run(1);
        Do("OnlineHelpScript ShowHint", "OnlineHelpScript ShowAnswerCount");
        Assert.Equal(left, Player.CoinCount);
        var word = OnlineHelpScript.instance.wordToFind;
        if (left > 0) Assert.Equal("", word);
        else Assert.Contains(word, Shown.DummyAnswers.Where(w => w != "باران"));
        // The marked cookies hold exactly the hint word's letters, counting repeats; an empty word
        // marks none.
        Assert.Equal(word.OrderBy(c => c), Plate.Where(k => Sprite(k) == "hintCookieSprite").Select(k => k.Letter).OrderBy(c => c));
        Assert.True(Active("OnlineHelpScript.lockImage") && !Active("OnlineHelpScript.answerCountText"));
    }

    [Fact]
    public void ANewPuzzleOrRoundKeepsNoHintOnThePlate()
    {
        Open("online-1", 60);
        Do("OnlineHelpScript ShowHint", "OnlineGameplayScripts NextCookieLevel");
        // Moving to another puzzle, or replaying, removes every cookie's sprite, so no hint stays
        // shown.
        Assert.All(Plate, k => Assert.Null(Sprite(k)));
        Do("OnlineHelpScript ShowHint", "OnlineGameplayScripts ReplayOnlineGame");
        Assert.All(Plate, k => Assert.Null(Sprite(k)));
    }

    /// <summary>Replay while the last round's opponent still waits: one opponent, scoring every 2 s, from the replay on.</summary>
    [Fact]
    public void AQuickReplayKeepsOneOpponent()
    {
        Open("online-1");
        // A two-second opponent that scores on each wait, as the summary above states; three
        // seconds after the replay it has answered once.
        OpponentScript.instance.mediumOp = new List<float> { 2, 2, 1 };
        Engine.Run(1);
        TimerScript.instance.timer = 0.2f;
        Engine.Run(0.5f);
        Do("OnlineGameplayScripts ReplayOnlineGame");
        Engine.Run(3);
        Assert.Single(OpponentScript.instance.opponentAnswers);
    }

    [Fact]
    public void ReplayStartsAFreshRoundAndBackLeaves()
    {
        Open("online-1");
        Drag("بار");
        TimerScript.instance.timer = 2;
        // Ending at 2 s and running 7 lets the opponent's pending wait run out before the replay.
        Engine.Run(7); // the opponent's last wait is over
        var before = Online.onlineLevelScript.currentLevels;
        Do("OnlineGameplayScripts ReplayOnlineGame");
        // Replay builds a new puzzle list, zeroes both scores and the index, resets the timer to
        // 120 and hides the end popup.
        Assert.NotSame(before, Online.onlineLevelScript.currentLevels);
        Assert.Equal(0, Online.playerScore + Online.opponentScore + Online.levelIndex);
        Assert.Equal("120", TextOf("TimerScript"));
        Assert.False(Active("TimerScript.finishPopup"));
        Drag(Shown.DummyAnswers[0]);
        // The answer time counts from the replay, so a first word right away logs under one
        // second.
        Assert.True(float.Parse(Logs.Single().AnswerTime) < 1);
        Do("OnlineGameplayScripts BackToMainMenu");
        // After half a second Back has returned to the MainMenu scene.
        Engine.Run(0.5f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
