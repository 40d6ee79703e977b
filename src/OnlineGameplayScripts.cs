/*
 * Runs one online round of the word puzzle. Start loads the puzzles through GameManager, picks a
 * random set into onlineLevelScript.currentLevels and lays out the letters of the first one.
 * UpdateCurrentWord builds a word from the dragged cookies, and CheckForCorrectAnswer checks it
 * against every loaded puzzle. It updates the score, the per-puzzle counts and levelLogs, then
 * animates the picked cookies before the hint button is refreshed. levelIndex picks the shown
 * puzzle and also indexes playerAnswerCount and levelLogs, so those must follow the order of
 * currentLevels. ReplayOnlineGame resets this state and the other scripts' singletons for a new
 * round.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Level_Scripts;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OnlineGameplayScripts : MonoBehaviour
{
  /// <summary>
  /// Only the first instance to run Start sets this; a later one leaves it unchanged. Update reads
  /// isPause through it.
  /// </summary>
  [HideInInspector] public static OnlineGameplayScripts instance;
  [HideInInspector] public List<CookieLevel> allOnlineLevels;
  public OnlineLevelScript onlineLevelScript = new OnlineLevelScript();

  public Text currentWordText;
  public Text playerScoreText;
  public Text opponentScoreText;
  /// <summary>
  /// Holds the words already scored in this round, across all puzzles, so a word only ever scores
  /// once, whichever puzzle is on screen.
  /// </summary>
  [HideInInspector] public List<string> playerCorrectAnswers = new List<string>();
  [HideInInspector] public List<string> allAnswers = new List<string>();
  /// <summary>
  /// Built by UpdateCurrentWord and read by CheckForCorrectAnswer, so it always holds the last
  /// dragged word.
  /// </summary>
  private string word;

  [HideInInspector] public int playerScore;
  [HideInInspector] public int opponentScore;
  public int levelIndex;

  public GameObject playerScoreBar;
  public Sprite normalCookieSprite;
  public Sprite correctCookieSprite;
  public Sprite wrongCookieSprite;
  public Sprite hintCookieSprite;
  public Text txtCoinCount;
  /// <summary>
  /// Holds one counter per puzzle position in currentLevels, counting the new correct words
  /// credited to that puzzle.
  /// </summary>
  [HideInInspector] public int[] playerAnswerCount;
  [HideInInspector] public int totalAnswerCount;

  [HideInInspector] public bool isPause;
  [HideInInspector] public List<CookieLevelLog> levelLogs;
  /// <summary>
  /// Counts seconds since the round began and is written into each answer log with two decimals, so
  /// 7.5 becomes "7.50".
  /// </summary>
  private float timer;


  void Start()
  {
    if (instance == null)
    {      instance = this;
    }

    allOnlineLevels = GameManager.instance.LoadOnlineLevels();
    onlineLevelScript.LoadRandomLevel(allOnlineLevels);
    // Holds two slots, indexed by position in currentLevels.
    playerAnswerCount = new int[2];
    LetterContainer.instance.PlaceLetters(onlineLevelScript.currentLevels[levelIndex]);
    SetUiElements();
  }

  private void Update()
  {
    // Unscaled time keeps the round clock moving even when Time.timeScale is changed; only isPause
    // stops it.
    if (!instance.isPause)
      timer += Time.unscaledDeltaTime;
  }


  /// <summary>
  /// Fills allAnswers with the distinct answers of all loaded puzzles, while totalAnswerCount keeps
  /// duplicates. If puzzle A lists {x, y} and B lists {y, z}, the total is 4 and allAnswers holds
  /// x, y and z.
  /// </summary>
  public void GetAllAnswers()
  {
    totalAnswerCount = 0;

    allAnswers = new List<string>();
    foreach (CookieLevel level in instance.onlineLevelScript.currentLevels)
    {
      totalAnswerCount += level.DummyAnswers.Count;

      foreach (string answer in level.DummyAnswers)
      {
        allAnswers.Add(answer);
      }
    }

    allAnswers = new List<string>(allAnswers.Distinct());
  }

  public bool CheckForCorrectAnswer()
  {
    var spriteToUse = wrongCookieSprite;
    // The hint button stays off while the cookies animate and is turned back on through
    // CheckForRemainingAnswers when an animation ends.
    OnlineHelpScript.instance.hintButton.interactable = false;
    CookieAnswerLog log = new CookieAnswerLog();
    log.UserAnswer = word;
    log.AnswerTime = timer.ToString("0.00");

    // Any loaded puzzle's answers are accepted, not just the one on screen; the log goes to the
    // current levelIndex and the count to the puzzle that lists the word.
    foreach (CookieLevel level in instance.onlineLevelScript.currentLevels)
    {
      if (level.DummyAnswers.Contains(word))
      {
        // A listed word that was already scored only swaps the sprite to the hint one and the loop
        // continues. It then ends in the wrong-answer path below, logged with IsCorrect false.
        spriteToUse = hintCookieSprite;

        if (!playerCorrectAnswers.Contains(word))
        {
          log.IsCorrect = true;
          levelLogs[levelIndex].CookieAnswerLogs.Add(log);
          OnlineHelpScript.instance.allFoundCookies.Clear();
          playerScore += CalculateScore(word);
          playerScoreText.text = playerScore.ToString();
          StartCoroutine(UpdateScoreBar());

          playerCorrectAnswers.Add(word);
          // The count goes to the first puzzle in list order that lists the word, which may not be
          // the puzzle on screen.
          playerAnswerCount[instance.onlineLevelScript.currentLevels.IndexOf(level)]++;

          foreach (var cookie in LineRendererCookie.instance.pickedObjects)
          {
            cookie.GetComponent<SpriteRenderer>().sprite = correctCookieSprite;

            // Each picked cookie grows for 0.4 s and shrinks back for 0.3 s. The hint check then
            // runs once per cookie when that cookie's animation ends.
            cookie.transform.DOScale(LetterContainer.instance.hugeCookieScale, 0.4f)
              .OnComplete(() => cookie.transform
                .DOScale(LetterContainer.instance.initialCookieScale, 0.3f)
                .OnComplete(() =>
                {
                  cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                  CheckForRemainingAnswers();
                }));
          }

          // Cookies outside the picked word are put back to normal size and sprite straight away.
          foreach (CookieLetter cookieLetter in LetterContainer.instance.allCookies)
          {
            if (!LineRendererCookie.instance.pickedObjects.Contains(cookieLetter.gameObject))
            {
              cookieLetter.transform.localScale = LetterContainer.instance.initialCookieScale;
              cookieLetter.GetComponent<SpriteRenderer>().sprite = instance.normalCookieSprite;
            }
          }

          currentWordText.text = string.Empty;
          OnlineHelpScript.instance.UpdateAnswerCount();
          return true;
        }
      }
    }

    log.IsCorrect = false;
    levelLogs[levelIndex].CookieAnswerLogs.Add(log);

    // Each picked cookie tilts to -4 degrees and then swings between +8 and -8 five times, about
    // 0.4 s in all. It then returns to 0 degrees and normal scale before the sprite, hint button
    // and found-cookie highlight are restored.
    foreach (var cookie in LineRendererCookie.instance.pickedObjects)
    {
      cookie.GetComponent<SpriteRenderer>().sprite = spriteToUse;

      cookie.transform.DORotate(new Vector3(0, 0, -4), 0.02f).
        OnComplete(() =>
        {
          Sequence mySequence = DOTween.Sequence();
          mySequence
            .Append(cookie.transform.DORotate(new Vector3(0, 0, 8), 0.04f))
            .Append(cookie.transform.DORotate(new Vector3(0, 0, -8), 0.04f))
            .SetLoops(5)
            .OnComplete(() =>
          {
            cookie.transform.DORotate(new Vector3(0, 0, 0), 0.04f);
            cookie.transform
              .DOScale(LetterContainer.instance.initialCookieScale, 0.2f)
              .OnComplete(() =>
              {
                cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                CheckForRemainingAnswers();
                OnlineHelpScript.instance.HighLightFoundCookies();
              });
          });
        });
    }
    currentWordText.text = string.Empty;
    return false;
  }

  private void CheckForRemainingAnswers()
  {
    // The hint stays available while the shown puzzle still has unfound answers. With 3 answers
    // and 3 found, it is turned off.
    if (playerAnswerCount[levelIndex] < onlineLevelScript.currentLevels[levelIndex].DummyAnswers.Count)
      OnlineHelpScript.instance.hintButton.interactable = true;
    else
    {
      OnlineHelpScript.instance.hintButton.interactable = false;
    }
  }




  public IEnumerator UpdateScoreBar()
  {
    float currentFillAmount = playerScoreBar.GetComponent<Image>().fillAmount;
    // The fill is the player's share of both scores. At 28 against 12 the target is 0.7, so from
    // 0.5 the bar moves by 0.04 per step.
    float newFillAmount = (float) this.playerScore / (playerScore + this.opponentScore);

    var diff = newFillAmount - currentFillAmount;

    // Five steps of 0.05 s each; the last step reaches the target.
    for (int i = 0; i < 5; i++)
    {
      playerScoreBar.GetComponent<Image>().fillAmount = currentFillAmount + ((i + 1) * (diff / 5));
      yield return new WaitForSeconds(0.05f);
    }
  }




  public int CalculateScore(string word)
  {
    // Longer words score more than in proportion: 3 letters give 18 points and 4 letters give 28.
    return (word.Length + 3) * word.Length;
  }

  public void UpdateCurrentWord(List<char> charList)
  {
    word = string.Empty;
    foreach (var c in charList)
    {
      word += c;
    }

    // Only the label gets the text from Fa.faConvert. word keeps the raw characters used for
    // matching.
    currentWordText.text = Fa.faConvert(word);
  }

  public void NextCookieLevel()
  {
    OnlineHelpScript.instance.allFoundCookies.Clear();
    levelIndex++;

    // Moving past the last puzzle wraps back to the first one.
    if (levelIndex >= onlineLevelScript.currentLevels.Count)
      levelIndex = 0;
    LetterContainer.instance.PlaceLetters(onlineLevelScript.currentLevels[levelIndex]);
    OnlineHelpScript.instance.UpdateAnswerCount();
    // The hint button is set for the puzzle now shown, since CheckForRemainingAnswers reads
    // levelIndex.
    CheckForRemainingAnswers();
  }

  public void PreviousCookieLevel()
  {
    OnlineHelpScript.instance.allFoundCookies.Clear();

    levelIndex--;

    // Moving back from the first puzzle wraps to the last one.
    if (levelIndex < 0)
      levelIndex = onlineLevelScript.currentLevels.Count - 1;

    LetterContainer.instance.PlaceLetters(onlineLevelScript.currentLevels[levelIndex]);
    OnlineHelpScript.instance.UpdateAnswerCount();
    CheckForRemainingAnswers();
  }

  public void SetUiElements()
  {
    txtCoinCount.text = GameManager.instance.player.CoinCount.ToString();
  }

  public void ReplayOnlineGame()
  {
    // New puzzles must be loaded before CreateOnlineLog, because the logs are built from
    // currentLevels.
    onlineLevelScript.LoadRandomLevel(allOnlineLevels);
    playerAnswerCount = new int[2];
    timer = 0;
    playerCorrectAnswers = new List<string>();
    CreateOnlineLog();
    playerScore = 0;
    playerScoreText.text = "0";
    opponentScore = 0;
    opponentScoreText.text = "0";
    // Puts the bar back to an even split, matching the two zero scores.
    playerScoreBar.GetComponent<Image>().fillAmount = 0.5f;
    levelIndex = 0;
    TimerScript.instance.finishPopup.SetActive(false);
    TimerScript.instance.timer = 120;
    OnlineHelpScript.instance.lockImage.SetActive(true);
    OnlineHelpScript.instance.answerCountText.gameObject.SetActive(false);
    OnlineHelpScript.instance.answerCountButton.interactable = true;
    OnlineHelpScript.instance.hintButton.interactable = true;
    OnlineHelpScript.instance.allFoundCookies = new List<CookieLetter>();
    OnlineHelpScript.instance.wordToFind = string.Empty;
    OpponentScript.instance.timer = 0;
    OpponentScript.instance.firstIntervalOp = false;
    OpponentScript.instance.secondIntervalOp = false;
    OpponentScript.instance.thirdIntervalOp = false;
    OpponentScript.instance.forthIntervalOp = false;
    OpponentScript.instance.opponentAnswers = new List<string>();
    // A wait of the last round's opponent ends here, so it scores nothing in the new round.
    OpponentScript.instance.StopAllCoroutines();
    OpponentScript.instance.isCalculating = false;
    OpponentScript.instance.opponentIndex = 0;
    // levelIndex is reset first so the first new puzzle is laid out.
    LetterContainer.instance.PlaceLetters(onlineLevelScript.currentLevels[levelIndex]);
    LineRendererCookie.instance.pickedObjects.Clear();
    LineRendererCookie.instance.LineRenderer.Reset();
    LineRendererCookie.instance.isDragStarted = false;
    LineRendererCookie.instance.archivedVertices.Clear();
    LineRendererCookie.instance.EnableDrag();
    SetUiElements();
    isPause = false;
  }

  public void BackToMainMenu()
  {
    // Dragging is turned off first so no word can be picked while the scene loads.
    LineRendererCookie.instance.DisableDrag();
    StartCoroutine(LoadScene("MainMenu"));
  }

  public IEnumerator LoadScene(string sceneName)
  {
    // The coroutine waits here until the asynchronous load of the named scene has finished.
    yield return SceneManager.LoadSceneAsync(sceneName);
  }

  /// <summary>
  /// Builds one log per current puzzle in the same order, so levelLogs[levelIndex] matches
  /// currentLevels[levelIndex]. It must run after a set of puzzles is loaded and before answers are
  /// checked.
  /// </summary>
  public void CreateOnlineLog()
  {
    levelLogs = new List<CookieLevelLog>();
    foreach (CookieLevel level in onlineLevelScript.currentLevels)
    {
      var levelLog = new CookieLevelLog
      {
        LevelId = level.LevelId,
        LevelNumber = level.LevelNumber,
        Username = GameManager.instance.player.UserName,
        CookieAnswerLogs = new List<CookieAnswerLog>(),
      };
      levelLogs.Add(levelLog);
    }
  }
 }
