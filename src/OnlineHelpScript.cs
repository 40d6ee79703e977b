/*
 * Sells two paid aids for the online word round: a count of how many of the current puzzle's
 * answers the player has found, and a highlight on the letter cookies that spell one unfound
 * answer. Both aids check the player's coins against a fixed price and charge only outside the
 * tutorial. ShowHint resets every cookie, picks a word, collects one distinct cookie per letter
 * and hands that list to HighLightFoundCookies. wordToFind keeps the last hinted word so that the
 * next hint can avoid a word with the same letters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class OnlineHelpScript : MonoBehaviour
{

    [HideInInspector] public bool isTutorial;

    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static OnlineHelpScript instance;

    private int answerCountCost = 20;

    private int hintCost = 30;

    public GameObject lockImage;

    public Text answerCountText;

    public Button answerCountButton;

    public Button hintButton;

    public List<CookieLetter> allFoundCookies = new List<CookieLetter>();

    [HideInInspector]   public string wordToFind = string.Empty;


    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Without enough coins nothing happens; on success the button stays disabled, so the count is
    /// bought once.
    /// </summary>
    public void ShowAnswerCount()
    {
        if (GameManager.instance.player.CoinCount >= answerCountCost)
        {
            if (!isTutorial)
            {
                GameManager.instance.DeductCoins(answerCountCost);
            }
            answerCountButton.interactable = false;
            lockImage.SetActive(false);
            answerCountText.gameObject.SetActive(true);
            UpdateAnswerCount();
        }
    }

    public void UpdateAnswerCount()
    {
        // Shows found over total for the current level, so 3 found out of 8 answers reads "3/8".
        answerCountText.text = string.Format("{0}/{1}", OnlineGameplayScripts.instance.playerAnswerCount[OnlineGameplayScripts.instance.levelIndex], OnlineGameplayScripts.instance.onlineLevelScript.currentLevels[OnlineGameplayScripts.instance.levelIndex].DummyAnswers.Count);
    }

    public void ShowHint()
    {
        List<string> remainingList = OnlineGameplayScripts.instance.onlineLevelScript.currentLevels[OnlineGameplayScripts.instance.levelIndex].DummyAnswers.Where(a => !OnlineGameplayScripts.instance.playerCorrectAnswers.Contains(a)).ToList();
        // With every answer of the shown puzzle found there is no word to hint, and nothing is paid.
        if (GameManager.instance.player.CoinCount >= hintCost && remainingList.Count > 0)
        {
            if (!isTutorial)
            {
                GameManager.instance.DeductCoins(hintCost);
            }
            allFoundCookies = new List<CookieLetter>();
            hintButton.interactable = false;
            foreach (var cookie in LetterContainer.instance.allCookies)
            {
                cookie.transform.localScale = LetterContainer.instance.initialCookieScale;
                cookie.GetComponent<SpriteRenderer>().sprite = OnlineGameplayScripts.instance.normalCookieSprite;
            }

            var randomWordIndex = 0;
            // True only when some remaining word is not an anagram of the last hint, and the loop
            // then retries random picks until it lands on one. With "tea" last hinted and "eat"
            // and "tan" left, only "tan" can be chosen. If every remaining word is an anagram of
            // the last hint, index 0 is used.
            var isWordSame = remainingList.Any(w => !CompareToLastWord(w));
            while (isWordSame)
            {
                randomWordIndex = Random.Range(0, remainingList.Count);
                if (!CompareToLastWord(remainingList[randomWordIndex]))
                {
                    isWordSame = false;
                }
            }
            wordToFind = remainingList[randomWordIndex];


            foreach (var letter in wordToFind)
            {
                // Cookies already taken are skipped, so a repeated letter such as the two t's in
                // "tot" maps to two different cookies.
                var cookie = LetterContainer.instance.allCookies.FirstOrDefault(c => c.Letter == letter && !allFoundCookies.Contains(c));
                allFoundCookies.Add(cookie);
            }

            HighLightFoundCookies();
        }
    }

    private bool CompareToLastWord(string newWord)
    {
        // Compares the sorted letters, so "eat" and "tea" count as the same word.
        return wordToFind.OrderBy(t => t).SequenceEqual(newWord.OrderBy(t => t));
    }

    public void HighLightFoundCookies()
    {
        foreach (var cookie in allFoundCookies)
        {
            cookie.gameObject.GetComponent<SpriteRenderer>().sprite = OnlineGameplayScripts.instance.hintCookieSprite;
            // The hint button is turned back on only when at least one cookie is highlighted.
            hintButton.interactable = true;
        }
    }




}
