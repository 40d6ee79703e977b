/*
 * Builds the end-of-level popup each time it is enabled. It shows the player's totals, records
 * Cookie-mode answer correctness and checks whether this level was already completed for the
 * current mode and language. Only on a first completion does it work out coin and baghlava
 * rewards, mark the level finished, save the player, and trigger the wheel, season or prize
 * screens, star animation and analytics. Tutorial checks run either way. The video button handler
 * (DoublePrize) and the wheel's coin prize (AddPrizeToCoins) add to the reward shown, so they
 * depend on rewardCoin as OnEnable left it.
 */
using System;
using DG.Tweening;
using GameAnalyticsSDK;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class LevelFinishPopup : MonoBehaviour
{
    public Text totalCoin;
    public Text totalBaghlava;
    public Text totalStar;

    public Text addedCoin;
    public Text addedBaghlava;
    public Text addedStar;

    public Text levelNumber;

    public Button nextLevelButton;
    public Button homeButton;

    public GameObject starIcon;

    public int rewardCoin;
    public int baghlavaReward;

    /// <summary>
    /// Static, so other code can read whether the latest popup marked a first completion; it
    /// defaults to true before any popup has been enabled.
    /// </summary>
    public static bool isReallyFinished = true;

    public static LevelFinishPopup instance;

    public LevelFinishCharacter levelFinishCharacter;

    public int number;

    public Text seasonFinishText;

    public AudioSource musicAudioSource;

    /// <summary>
    /// Registers the first constructed popup as the shared instance; later instances leave it
    /// unchanged.
    /// </summary>
    public LevelFinishPopup()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// All reward logic runs here, so it repeats every time the popup object is re-enabled.
    /// </summary>
    private void OnEnable()
    {
        musicAudioSource.mute = true;

        levelFinishCharacter.gameObject.SetActive(true);

        // Totals are shown from the player before any reward is added, so they reflect the balance
        // prior to this finish.
        totalCoin.text = GameManager.instance.player.CoinCount.ToString();
        totalStar.text = GameManager.instance.player.StarCount.ToString();
        totalBaghlava.text = GameManager.instance.player.BaghlavaCount.ToString();

        addedCoin.text = string.Empty;
        addedBaghlava.text = string.Empty;
        addedStar.text = string.Empty;

        seasonFinishText.gameObject.SetActive(false);

        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            number = CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber + 1;
            // isCorrect stays true only when every key answer appears among the player's correct
            // answers; an empty KeyAnswers list counts as correct.
            var isCorrect = true;
            foreach (string answer in CookieGameplayScripts.instance.levelScript.currentLevel.KeyAnswers)
            {
                if (!CookieGameplayScripts.instance.playerCorrectAnswers.Contains(answer))
                {
                    isCorrect = false;
                }
            }
            // Saved before the first-completion check, so a replayed Cookie level also updates its
            // status.
            GameManager.instance.SaveCookieLevelStatus(CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber, isCorrect, GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? "Fa" : "En");
        }
        else
        {
            number = GeneralGameplayScripts.instance.levelScript.currentLevel.LevelNumber + 1;
        }

        levelNumber.text = number.ToString().faConvert();


        // Computed before FinishLevel at the end of the reward block, so it reflects the completed
        // lists as they stood when the popup opened.
        isReallyFinished = !PreviouslyPlayed();

        // Passes the zero-based level number, since number was incremented above.
        var isLastLevel = GameManager.instance.IsLastLevel(number - 1);

        if (isReallyFinished)
        {
            if (StoryTeller.instance.isCurrentLevel)
            {
                StoryTeller.instance.FinishCurrentEpisode();
            }

            if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
            {
                SharedCookieScripts.instance.EnableVideoButton(false);
                // The video button is turned off first and re-enabled, matching ad readiness, only
                // on the last level when it is not a multiple of 20, e.g. level 19 but not 20.
                if (number % 20 != 0 && isLastLevel)
                {
                    SharedCookieScripts.instance.EnableVideoButton(TaplighManager.instance.isAdReady);
                }
                if (isLastLevel)
                {
                    CookieGameplayScripts.instance.ClearSavedDiscovered();
                } 
            }
            else
            {
                GeneralGameplayScripts.instance.EnableVideoButton(false);
                if (number % 20 != 0 && isLastLevel)
                {
                    GeneralGameplayScripts.instance.EnableVideoButton(TaplighManager.instance.isAdReady);
                }

            }


            if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
            {
                // Cookie example: LevelNumber 125 gives 5 + floor(125/60) = 7 coins; answers of
                // lengths 4, 5 and 6 give ceil(15/6) = 3 baghlava.
                rewardCoin = 5 + Mathf.FloorToInt(CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber / 60f);
                baghlavaReward = Mathf.CeilToInt(CookieGameplayScripts.instance.levelScript.currentLevel.Answers.Sum(a => a.Length) / 6f);
            }
            else
            {
                // General example: 5 answers give 5*3+4 = 19, then ceil(19*0.4) = 8 coins; 9
                // characters give ceil(8/4) = 2 baghlava.
                rewardCoin = GeneralGameplayScripts.instance.levelScript.currentLevel.Answers.Count * 3 + 4;
                rewardCoin = Mathf.CeilToInt(rewardCoin * 0.4f);
                baghlavaReward = Mathf.CeilToInt((GeneralGameplayScripts.instance.charList.Count - 1) / 4f);
            }

            // Applies after the general formula, e.g. 8 coins become ceil(5.6) = 6.
            if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode)
            {
                rewardCoin = Mathf.CeilToInt(rewardCoin * 0.7f);
            }

            addedCoin.text = "+" + rewardCoin;
            addedBaghlava.text = "+" + baghlavaReward;

            // Rewards are added before FinishLevel so its save and UI refresh include them.
            GameManager.instance.player.CoinCount = GameManager.instance.player.CoinCount + rewardCoin;
            GameManager.instance.player.BaghlavaCount = GameManager.instance.player.BaghlavaCount + baghlavaReward;

            FinishLevel();

            // The wheel appears on levels divisible by 4 but not 8 (4, 12, 20, 28…), skipping
            // tutorial levels.
            if (number % 4 == 0 && number % 8 != 0 && !TutorialScript.instance.tutorialLevelNumbers.Contains(number))
            {
                WheelOfChance.instance.CreatePrizeList(number - 1);
                WheelOfChance.instance.ShowWheel();
            }

            if (number % 20 == 0)
            {
                seasonFinishText.gameObject.SetActive(true);
                seasonFinishText.text = string.Format("تبریک!! فصل {0} تمام شد", GameManager.instance.currentSeasonName).faConvert();
            }

            // Every multiple of 20 is divisible by 4, so this holds only for multiples of 40 (40,
            // 80); levels 20 and 60 show the character.
            if (number % 20 == 0 && (number % 4 != 0 || number % 8 == 0))
            {
                levelFinishCharacter.ShowPrize();
            }
            else
            {
                levelFinishCharacter.ShowCharacter();
            }


            // A total that differs from the stored StarCount counts as a newly earned star.
            int lastStarsInBootleCount = StarScripts.totalStars();

            if (lastStarsInBootleCount - GameManager.instance.player.StarCount != 0)
            {
                addedStar.text = "+1";

                // Bounces the star icon up to 2x, down to 0.5x and settles at 0.67x, half a second
                // per step.
                starIcon.transform.DOScale(new Vector3(2f, 2f, 2f), .5f).OnComplete(() =>
                {
                    starIcon.transform.DOScale(new Vector3(.5f, .5f, .5f), .5f).OnComplete(() =>
                    {
                        starIcon.transform.DOScale(new Vector3(.67f, .67f, .67f), .5f);
                    });
                });

            }
            else
            {
                addedStar.text = string.Empty;
            }
            // The stored count is overwritten with the new total so the next finish compares
            // against it.
            GameManager.instance.player.StarCount = lastStarsInBootleCount;

            GameManager.instance.player.Save();

            var lastLevelNumber = 0;

            if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
            {
                lastLevelNumber = CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber;
                CupDummyAnswer.instance.ResetLastLevelDummyAnswers();
            }
            else
            {
                lastLevelNumber = GeneralGameplayScripts.instance.levelScript.currentLevel.LevelNumber;
            }


            // The level number is zero-padded to six digits, e.g. 42 becomes "000042", and the
            // player's baghlava total is sent as the score.
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete,  GameManager.instance.selectedMode.ToString()+"_New", $"{lastLevelNumber.ToString().PadLeft(6, '0')}", GameManager.instance.player.BaghlavaCount);

            CheckForDonutLevelsCombine();
        }
        else
        {
            // A replayed level gives no rewards, so the added texts stay empty.
            levelFinishCharacter.ShowCharacter();
        }

        // Tutorial checks run for first and repeat completions alike, only in DonutMode_1 and
        // Cookie mode.
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            TutorialScript.instance.CheckForTutorialLevelFinish(GeneralGameplayScripts.instance.levelScript.currentLevel);
        }
        else if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            TutorialScript.instance.CheckForTutorialCookieLevelFinish(CookieGameplayScripts.instance.levelScript.currentLevel);
        }
    }

    /// <summary>
    /// When Persian DonutMode_1 level 369 is finished, the Persian DonutMode_2 completed list is
    /// moved into DonutMode_1's and emptied, then saved.
    /// </summary>
    private void CheckForDonutLevelsCombine()
    {
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1 && GameManager.instance.selectedLang == EnumHelpers.Lang.Fa &&
           GeneralGameplayScripts.instance.levelScript.currentLevel.LevelNumber == 369)
        {
            GameManager.instance.player.DonutMode1FaCompletedLevels.AddRange(GameManager.instance.player.DonutMode2FaCompletedLevels);
            GameManager.instance.player.DonutMode2FaCompletedLevels.Clear();
            GameManager.instance.player.Save();
        }
    }

    /// <summary>
    /// Picks the completed-level list for the current mode and language and looks up the current
    /// level's id; any mode other than Cookie, DonutMode_1 or DonutMode_2 falls through to the
    /// Bonza lists.
    /// </summary>
    bool PreviouslyPlayed()
    {
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
            {
                return GameManager.instance.player.CookieModeFaCompletedLevels.Contains(CookieGameplayScripts.instance.levelScript.currentLevel.LevelId);
            }
            return GameManager.instance.player.CookieModeEnCompletedLevels.Contains(CookieGameplayScripts.instance.levelScript.currentLevel.LevelId);
        }
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
            {
                return GameManager.instance.player.DonutMode1FaCompletedLevels.Contains(GeneralGameplayScripts.instance.levelScript.currentLevel.LevelId);
            }
            return GameManager.instance.player.DonutMode1EnCompletedLevels.Contains(GeneralGameplayScripts.instance.levelScript.currentLevel.LevelId);
        }
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
        {
            if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
            {
                return GameManager.instance.player.DonutMode2FaCompletedLevels.Contains(GeneralGameplayScripts.instance.levelScript.currentLevel.LevelId);
            }
            return GameManager.instance.player.DonutMode2EnCompletedLevels.Contains(GeneralGameplayScripts.instance.levelScript.currentLevel.LevelId);
        }
        if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
        {
            return GameManager.instance.player.BonzaModeFaCompletedLevels.Contains(GeneralGameplayScripts.instance.levelScript.currentLevel.LevelId);
        }
        return GameManager.instance.player.BonzaModeEnCompletedLevels.Contains(GeneralGameplayScripts.instance.levelScript.currentLevel.LevelId);
    }

    /// <summary>
    /// Hands the current level to the mode's level script, then saves and refreshes the shared UI.
    /// </summary>
    void FinishLevel()
    {
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            CookieGameplayScripts.instance.levelScript.FinishLevel(CookieGameplayScripts.instance.levelScript.currentLevel);
        }
        else
        {
            GeneralGameplayScripts.instance.levelScript.FinishLevel(GeneralGameplayScripts.instance.levelScript.currentLevel);
        }

        GameManager.instance.player.Save();
        GameManager.instance.SetUiElements();
    }

    /// <summary>
    /// The base reward was already granted in OnEnable, so adding rewardCoin once more doubles it;
    /// e.g. 8 coins adds 8 and shows +16. Doubling happens after the grant so the player is not
    /// credited twice the amount.
    /// </summary>
    public void DoublePrize()
    {
        GameManager.instance.player.CoinCount = GameManager.instance.player.CoinCount + rewardCoin;
        GameManager.instance.player.Save();
        GameManager.instance.SetUiElements();
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            SharedCookieScripts.instance.EnableVideoButton(false);
        }
        else
        {
            GeneralGameplayScripts.instance.EnableVideoButton(false);
        }
        rewardCoin = rewardCoin * 2;
        addedCoin.text = "+" + rewardCoin;
    }

    public void AddPrizeToCoins()
    {
        // The int overload excludes the upper bound, so basePrize is 15 to 22.
        var basePrize = UnityEngine.Random.Range(15, 23);

        // The prize grows with level, e.g. base 20 at level 200 gives floor(20*1.5) = 30.
        int prize = Mathf.FloorToInt(basePrize * (1 + number / 400f));
        // The label shows the running total of rewards, while the player is credited only this
        // prize.
        rewardCoin += prize;
        addedCoin.text = "+" + rewardCoin;
        GameManager.instance.player.CoinCount = GameManager.instance.player.CoinCount + prize;
        GameManager.instance.player.Save();
    }

    /// <summary>
    /// Shows or hides the home and next-level buttons together.
    /// </summary>
    public void EnableButtons(bool isActive)
    {
        homeButton.gameObject.SetActive(isActive);
        nextLevelButton.gameObject.SetActive(isActive);
    }
}
