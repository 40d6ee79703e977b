/*
 * Runs the cookie word mode: it loads the level, checks each word the player traces and reacts to
 * the result. Start loads the level list and the saved key answers before LoadLevel runs. While
 * letters are dragged, UpdateCurrentWord rebuilds the shared word field, and CheckForCorrectAnswer
 * later judges it. A correct word reveals its tiles, may pay coins and may trigger the finish
 * popup. Dummy, duplicate and wrong words each get their own sprite, sound and shake. Used key
 * answers and discovered cells are kept in player prefs so they survive sessions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Level_Scripts;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Other scripts reach this component through the static instance, and the help script does this
/// for the current level and answer lists.
/// </summary>
public class CookieGameplayScripts : MonoBehaviour
{
    #region Fields

    [HideInInspector]
    public static CookieGameplayScripts instance;
    [HideInInspector]
    public int totalNumberOfLevels;
    public GameObject levelfinishPanel;
    [HideInInspector]
    public CookieLevelScript levelScript;
    /// <summary>
    /// The completed-level ids for the active language, passed to the level script when it chooses
    /// which level to load.
    /// </summary>
    List<String> completedLevelsId;
    /// <summary>
    /// The word being traced, built by UpdateCurrentWord and read by the answer checks.
    /// </summary>
    private string word;

    public Text currentWordText;


    #region Player Answers

    /// <summary>
    /// Accepted words already found in this level; a word in this list counts as a duplicate rather
    /// than a new find.
    /// </summary>
    [HideInInspector]
    public List<String> playerCorrectAnswers = new List<string>();
    [HideInInspector]
    public List<String> playerDummyAnswers = new List<string>();

    #endregion


    [HideInInspector]
    public CookieLevelLog levelLog;
    public Sprite normalCookieSprite, correctCookieSprite,
                  wrongCookieSprite, hintCookieSprite, dummyAnswerCookieSprite;

    /// <summary>
    /// Unscaled seconds since this component started, written into each answer log.
    /// </summary>
    private float timer;
    public Text txtCoinCount;
    /// <summary>
    /// Key answers that have already paid coins, persisted as a JSON list so each one pays only
    /// once.
    /// </summary>
    public List<string> usedKeyAnswers;

    public AudioSource audioSource;
    public AudioClip dayClip, nightClip;

    /// <summary>
    /// Discovered cell numbers as a comma-separated string, mirrored in player prefs.
    /// </summary>
    public string savedDiscovered;
    #endregion

    #region Core Methods

    public List<CookieLevel> allCookieLevels { get; set; }

    public void Awake()
    {
        //make this script a singleton
        if (instance == null)
        {
            instance = this;
        }

    }

    /// <summary>
    /// Levels are chosen by the player's cookie-mode language, which then replaces selectedLang;
    /// the completed-levels list below reads the replaced value.
    /// </summary>
    void Start()
    {
        
        //get all defined cookie levels from gamemanager
        if (GameManager.instance.player.CookieModeLang == EnumHelpers.Lang.Fa)
            allCookieLevels = GameManager.instance.allCookieFaLevels;
        else
            allCookieLevels = GameManager.instance.LoadCookieLevels();
        


        // Level numbers are 1-based and LoadLevel takes an index, so level 3 loads index 2.
        GameManager.instance.selectedLang = GameManager.instance.player.CookieModeLang;

        //set the total number of levels available for current mode
        totalNumberOfLevels = allCookieLevels.Count;

        //get used key answers from local storage
        GetUsedKeyAnswers();
        savedDiscovered = PlayerPrefs.GetString("savedDiscovered", string.Empty);


        //create a new cookie level script instance
        levelScript = new CookieLevelScript();


        //get completed levels from player and save it as a liststring
        completedLevelsId = GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? GameManager.instance.player.CookieModeFaCompletedLevels : GameManager.instance.player.CookieModeEnCompletedLevels;


        //load the current level in levelscript
        levelScript.LoadLevel(LevelSelectManager.instance.selectedLevelNumber - 1, allCookieLevels, completedLevelsId); 



        SetMusic();

    }

    private void SetMusic()
    {
        // Hour is whole hours, so 18:59 still counts as day and night starts at 19:00; the night
        // clip plays until 05:59.
        if (DateTime.Now.Hour > 18 || DateTime.Now.Hour < 6)
        {
            audioSource.clip = nightClip;
        }
        else
        {
            audioSource.clip = dayClip;
        }

        audioSource.Play();
    }


    bool quitTrigger;
    private void Update()
    {
        // Uses unscaled time so the answer timer keeps counting even if the time scale is changed.
        timer += Time.unscaledDeltaTime;


        #region Back Button

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // A press while quitTrigger is armed leaves at once; otherwise it shows a long toast
            // and arms the trigger.
            if (quitTrigger)
                BackToMainMenu();
            else
            {
                AndroidDialogAndToastBinding.instance.toastLong("برای بازگشت بار دیگر دکمه back را بزنید");
                quitTrigger = true;
                // Disarms the trigger after two seconds, so only a second press inside that window
                // leaves the mode.
                StartCoroutine(TriggerQuit());
            }
        }

        #endregion
    }

    public IEnumerator TriggerQuit()
    {
        yield return new WaitForSeconds(2);
        quitTrigger = false;
    }

    private IEnumerator ShowLevelFinishPopup()
    {
        //wait for 1.5 seconds and then show the popup, unless the player has moved on to another level
        var finishedLevel = levelScript.currentLevel;
        // The level is captured before the wait. If LoadNextLevel replaces it during the 1.5
        // seconds, the reference no longer matches and the stale popup is skipped.
        ParticleScripts.instance.SimulateParticle(ParticleScripts.particleNames.fireworkOrange);
        yield return new WaitForSeconds(1.5f);
        if (levelScript.currentLevel != finishedLevel)
            yield break;
        // Re-enables the hint and shuffle buttons that CheckForLevelFinish disabled.
        CookieHelpScript.instance.ResetHelp();
        GameManager.instance.PlayLevelFinishClip();
        levelfinishPanel.SetActive(true);

    }


    //called by the event listener of the next button
    public void LoadNextLevel()
    {
        LevelFinishPopup.instance.musicAudioSource.mute = false;

        // The completed list is read again here, so it includes the level just finished.
        List<string> LevelList = GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? GameManager.instance.player.CookieModeFaCompletedLevels : GameManager.instance.player.CookieModeEnCompletedLevels;

        levelScript.LoadNextLevel(allCookieLevels, LevelList);

        levelfinishPanel.SetActive(false);
    }


    public void SetUiElements()
    {
        txtCoinCount.text = GameManager.instance.player.CoinCount.ToString();
    }

    public void BackToMainMenu()
    {
        GameManager.instance.PlayTapClip();
        LineRendererCookie.instance.DisableDrag();
        StartCoroutine(LoadScene("MainMenu"));
    }

    public IEnumerator LoadScene(string sceneName)
    {
        yield return SceneManager.LoadSceneAsync(sceneName);
    }

    public bool CheckForCorrectAnswer()
    {
        // Online play can have several current levels, while cookie mode wraps its single level in
        // a list.
        List<CookieLevel> AllCurrentLevels = new List<CookieLevel>();

        //get the current level(s)
        if (SceneManager.GetActiveScene().name == "OnlineGameplay") {

            AllCurrentLevels = OnlineGameplayScripts.instance.onlineLevelScript.currentLevels;


        }
        else if (SceneManager.GetActiveScene().name == "CookieMode") {
            AllCurrentLevels.Add(instance.levelScript.currentLevel);
        }


        //do the level word checking thingy
        Sprite cookieFinalSprite = wrongCookieSprite;

        if (SceneManager.GetActiveScene().name == "OnlineGameplay")
            OnlineHelpScript.instance.hintButton.interactable = false;


        // Every outcome except a dummy word adds this log, so CreateCookieLog must have run for
        // the level before any answer is checked.
        CookieAnswerLog answerLog = new CookieAnswerLog();
        answerLog.UserAnswer = word;
        // Formats the timer to two decimals, so 12.3456 seconds is stored as "12.35".
        answerLog.AnswerTime = timer.ToString("0.00");


        foreach (CookieLevel level in AllCurrentLevels) {

            #region Correct Answer
            if (levelScript.allAcceptableAnswers.Contains(word))
            {

                // Set before the duplicate check, so a word that is acceptable but already found
                // reaches the wrong-answer branch with the hint sprite instead of the wrong
                // sprite.
                cookieFinalSprite = hintCookieSprite;

                if (!playerCorrectAnswers.Contains(word))
                {

                    CheckForLevel_1HintHandRemover();

                    GameManager.instance.PlayWordFoundClip();

                    
                    BravoScript.instance.CreateBravo(playerCorrectAnswers.Count);
                    answerLog.IsCorrect = true;
                    //add the log to the level log
                    levelLog.CookieAnswerLogs.Add(answerLog);

                    //get the cellnumbers using word
                    var index = levelScript.allAcceptableAnswers.FindIndex(a => a == word);
                    // The answer list and the cell-number list are parallel, so the same index
                    // gives this word's cells.
                    string cellNumbers = levelScript.allAcceptableAnswersCellNumbers[index];

                    //check also for keyanswer is not used yet
                    bool isKeyAnswer = levelScript.currentLevel.KeyAnswers.Contains(word) &&
                                      !usedKeyAnswers.Contains(word);

                    //define some gold coins in return
                    int award = 0;
                    // Pays 1.5 coins per letter, rounded down: 4 letters give 6 coins and 5
                    // letters give 7.
                    if (isKeyAnswer)
                        award = (int)Mathf.Floor(word.Length * 1.5f);

                    StartCoroutine(RevealWord(cellNumbers, isKeyAnswer, award));
                    // Only a paid key answer is stored, so it pays coins once across all levels
                    // and sessions, because the list is persisted.
                    if (isKeyAnswer)
                        SaveUsedKeyAnswers(word);


                    playerCorrectAnswers.Add(word);
                    //play success animation on cookies

                    foreach (GameObject cookie in LineRendererCookie.instance.pickedObjects)
                    {
                        // The traced cookies pop up to the huge scale over 0.3 s, shrink back over
                        // 0.2 s, and only then return to the normal sprite.
                        cookie.GetComponent<SpriteRenderer>().sprite = correctCookieSprite;

                        cookie.transform.DOScale(LetterContainer.instance.hugeCookieScale, 0.3f).OnComplete(() =>
                        {
                            cookie.transform.DOScale(LetterContainer.instance.initialCookieScale, 0.2f).OnComplete(() =>
                            {
                                cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                            });

                        });

                    }

                    foreach (var cookie in LetterContainer.instance.allCookies)
                    {
                        if (!LineRendererCookie.instance.pickedObjects.Contains(cookie.gameObject))
                        {
                            // Cookies that were not traced are reset at once, which clears any
                            // scale or sprite left from an earlier animation.
                            cookie.transform.localScale = LetterContainer.instance.initialCookieScale;
                            cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                        }
                    }


                    currentWordText.text = string.Empty;

                    //refresh the canvas
                    currentWordText.enabled = false;
                    currentWordText.enabled = true;


                    CheckForLevelFinish();


                    return true;

                }

            }
            #endregion

        }

        // The last level has its own dummy-word rules. CheckForDummyAnswer is evaluated first, so
        // its first-time tutorial can still run here.
        bool isLastLevel = GameManager.instance.IsLastLevel(levelScript.currentLevel.LevelNumber);

        if (CheckForDummyAnswer(isLastLevel) && isLastLevel)
        {
            Sprite sprite;

            // A dummy word already saved for the last level is treated as a repeat, with the hint
            // sprite and the negative bravo. A new one is counted, saved and added to the player's
            // dummy answers.
            if (CupDummyAnswer.instance.lastLevelDummyAnswers.Contains(word))
            {
                sprite = hintCookieSprite;

                GameManager.instance.PlayCookieWrongWordClip();
                BravoScript.instance.CreateBravo(-1);

            }
            else {

                sprite = dummyAnswerCookieSprite;

                CupDummyAnswer.instance.AddToCounter();
                CupDummyAnswer.instance.SaveLastLevelDummyAnswers(word);

                //play clip

                GameManager.instance.PlayCookieDummyWordFoundClip();
                playerDummyAnswers.Add(word);
            }

            foreach (GameObject cookie in LineRendererCookie.instance.pickedObjects)
            {
                cookie.GetComponent<SpriteRenderer>().sprite = sprite;

                // Each shake tilts to -4 degrees and swings between +8 and -8 five times, about
                // 0.4 s. It then straightens, scales back and restores the normal sprite.
                cookie.transform.DORotate(new Vector3(0, 0, -4), 0.02f).OnComplete(() =>
                {
                    var seq = DOTween.Sequence();
                    seq.Append(cookie.transform.DORotate(new Vector3(0, 0, 8), 0.04f));
                    seq.Append(cookie.transform.DORotate(new Vector3(0, 0, -8), 0.04f));
                    seq.SetLoops(5).OnComplete(() =>
                    {

                        cookie.transform.DORotate(new Vector3(0, 0, 0), 0.04f);


                        cookie.transform.DOScale(LetterContainer.instance.initialCookieScale, 0.2f).OnComplete(() =>
                        {
                            cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                        });


                    });
                });
            }


            currentWordText.text = string.Empty;

            //refresh the canvas
            currentWordText.enabled = false;
            currentWordText.enabled = true;

            return true;
        }

        #region Dummy Answer

        else if (CheckForDummyAnswer(isLastLevel))
        {

            foreach (GameObject cookie in LineRendererCookie.instance.pickedObjects)
            {
                cookie.GetComponent<SpriteRenderer>().sprite = hintCookieSprite;

                cookie.transform.DORotate(new Vector3(0, 0, -4), 0.02f).OnComplete(() =>
                {
                    var seq = DOTween.Sequence();
                    seq.Append(cookie.transform.DORotate(new Vector3(0, 0, 8), 0.04f));
                    seq.Append(cookie.transform.DORotate(new Vector3(0, 0, -8), 0.04f));
                    seq.SetLoops(5).OnComplete(() =>
                    {

                        cookie.transform.DORotate(new Vector3(0, 0, 0), 0.04f);


                        cookie.transform.DOScale(LetterContainer.instance.initialCookieScale, 0.2f).OnComplete(() =>
                        {
                            cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                        });


                    });
                });
            }

            currentWordText.text = string.Empty;

            //refresh the canvas
            currentWordText.enabled = false;
            currentWordText.enabled = true;

            return true;

        }
        #endregion

        #region Wrong Answer

        else
        {

            //add the log to the level log
            answerLog.IsCorrect = false;
            levelLog.CookieAnswerLogs.Add(answerLog);



            // Reached by an acceptable word only when it was already found, so it plays the
            // duplicate sound rather than the wrong-word sound.
            if (levelScript.allAcceptableAnswers.Contains(word))
            {
                GameManager.instance.PlayCookieDuplicateWordClip();
                BravoScript.instance.CreateBravo(-1);
            }
            else
            {
            GameManager.instance.PlayCookieWrongWordClip();

        }

            foreach (GameObject cookie in LineRendererCookie.instance.pickedObjects)
            {
                cookie.GetComponent<SpriteRenderer>().sprite = cookieFinalSprite;

                cookie.transform.DORotate(new Vector3(0, 0, -4), 0.02f).OnComplete(() =>
                {
                    var seq = DOTween.Sequence();
                    seq.Append(cookie.transform.DORotate(new Vector3(0, 0, 8), 0.04f));
                    seq.Append(cookie.transform.DORotate(new Vector3(0, 0, -8), 0.04f));
                    seq.SetLoops(5).OnComplete(() =>
                    {

                        cookie.transform.DORotate(new Vector3(0, 0, 0), 0.04f);


                        cookie.transform.DOScale(LetterContainer.instance.initialCookieScale, 0.2f).OnComplete(() =>
                        {
                            cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                        });


                    });
                });




            }


            currentWordText.text = string.Empty;

            //refresh the canvas
            currentWordText.enabled = false;
            currentWordText.enabled = true;

            return false;


        }
        #endregion

    }


    /// <summary>
    /// Accepts words of at least three letters that are in the level's dummy list and are not real
    /// answers. The first such word on the last level also shows a one-time tutorial, flagged in
    /// player prefs.
    /// </summary>
    bool CheckForDummyAnswer(bool isLastLevel)
    {
        if (word.Length > 2 && levelScript.currentLevel.DummyAnswers.Contains(word) &&
            !levelScript.allAcceptableAnswers.Contains(word))
        {

            if (String.IsNullOrEmpty(PlayerPrefs.GetString("firstTimeDummy", string.Empty)) && isLastLevel)
            {
                TutorialScript.instance.ShowFirstTimeDummyAnswerTut();
                PlayerPrefs.SetString("firstTimeDummy", "done");
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Hides the tutorial hint hand, and kills its tweens by id, once the expected word is found on
    /// level number 0.
    /// </summary>
    void CheckForLevel_1HintHandRemover()
    {
        if (levelScript.currentLevel.LevelNumber == 0 && word == "ترش")
        {
            DOTween.Kill("hintHand");
            TutorialScript.instance.HideHintHand();
        }
    }

    /// <summary>
    /// Reveals each tile named in the comma list, for example "3,4,5". After one second it starts
    /// the coin increment, but only for a paid key answer.
    /// </summary>
    IEnumerator RevealWord(string cellNumbers, bool isKeyAnswer, int award)
    {
        //reveal cells corresponding to the word
        foreach (string cellNumber in cellNumbers.Split(','))
        {
            int number = int.Parse(cellNumber);

            var tile = TileManager.instance.allTiles.FirstOrDefault(t => t.CellNumber == number);
            tile.RevealLetter(isKeyAnswer);
        }

        yield return new WaitForSeconds(1);

        //show award coins if you get a key answer
        if (isKeyAnswer)
            StartCoroutine(CoinBoxScript.instance.IncrementCoins(award, 0.5f));
    }

    public void CheckForLevelFinish()
    {

        //check to se if all tiles are discovered
        bool isAllTilesDone = TileManager.instance.allTiles.TrueForAll(t => t.isDiscovered == true);
        // On the last level, key letters may stay hidden, so the finish condition only needs every
        // non-key tile to be discovered.
        bool isAllButKeyLettersDiscovered = TileManager.instance.allTiles.Where(t => !t.IsKeyLetter)
                                             .ToList()
                                             .TrueForAll(t => t.isDiscovered == true);

        if ((isAllButKeyLettersDiscovered && GameManager.instance.IsLastLevel(levelScript.currentLevel.LevelNumber)) ||
            isAllTilesDone)
        {
            //disable the quickhelpbutton
            CookieHelpScript.instance.hintButton.interactable = false;

            //start theordinary level finish
            StartCoroutine(ShowLevelFinishPopup());
        }

    }

    #endregion


    /// <summary>
    /// Rebuilds the word from scratch on each call, so the display always shows the whole current
    /// letter chain.
    /// </summary>
    public void UpdateCurrentWord(List<char> charList)
    {
        //update the word

        word = string.Empty;

        foreach (char cha in charList)
        {
            word += cha;
        }

        currentWordText.text = word.faConvert();
    }

    public void CreateCookieLog()
    {
        levelLog = new CookieLevelLog()
        {
            LevelId = levelScript.currentLevel.LevelId,
            LevelNumber = levelScript.currentLevel.LevelNumber,
            Username = GameManager.instance.player.UserName,
            CookieAnswerLogs = new List<CookieAnswerLog>()
        };
    }


    #region Storage
    /// <summary>
    /// An empty or missing saved value yields an empty list, so later Contains and Add calls always
    /// have a list to work on.
    /// </summary>
    private void GetUsedKeyAnswers()
    {
        string savedUsedKeyAnswers = ObscuredPrefs.GetString("usedKeyAnswers");

        if (!string.IsNullOrEmpty(savedUsedKeyAnswers))
        {
            usedKeyAnswers = JsonConvert.DeserializeObject<List<string>>(savedUsedKeyAnswers);
        }
        else
        {
            usedKeyAnswers = new List<string>();
        }
    }


    private void SaveUsedKeyAnswers(string keyAnswer)
    {

        usedKeyAnswers.Add(keyAnswer);

        // The whole list is serialized and written again on each save.
        string keysToSave = JsonConvert.SerializeObject(usedKeyAnswers);

        ObscuredPrefs.SetString("usedKeyAnswers", keysToSave);
    }



    public void AddToDiscveredLetters(int cellNumber)
    {
        // Comparing split items rather than substrings keeps 1 from matching "12,3". With an empty
        // string, the first number is written without a leading comma.
        if (!savedDiscovered.Split(',').Contains(cellNumber.ToString()))
        {
            if (String.IsNullOrEmpty(savedDiscovered))
                savedDiscovered += cellNumber.ToString();
            else
                savedDiscovered += "," + cellNumber.ToString();

            PlayerPrefs.SetString("savedDiscovered", savedDiscovered);
        }
    }

    /// <summary>
    /// Parses the comma string back into cell numbers; an empty string gives an empty list.
    /// </summary>
    public List<int> GetSavedDiscovered()
    {
        List<int> discovered = new List<int>();

        if (!String.IsNullOrEmpty(savedDiscovered))
        {
            foreach (var cellNumber in savedDiscovered.Split(','))
            {
                discovered.Add(int.Parse(cellNumber));
            }
        }

        return discovered;
    }

    public void ClearSavedDiscovered()
    {
        savedDiscovered = String.Empty;
        PlayerPrefs.SetString("savedDiscovered", String.Empty);
    }

    #endregion

}
