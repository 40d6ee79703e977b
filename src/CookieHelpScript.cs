/*
 * Handles the paid hint and the letter shuffle in cookie mode. A hint costs 50 coins outside the
 * tutorial and reveals the first undiscovered tile in sorted order. It then credits the answer
 * containing that tile if the reveal completes it, and checks whether the level is finished. With
 * too few coins the mini shop opens instead.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Level_Scripts;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class CookieHelpScript : MonoBehaviour
{

    #region Fields
    public static CookieHelpScript instance;
    int helpCost = 50;
    int letterIndex;
    int answerIndex;
    [HideInInspector] public bool isTutorial;

    public Button hintButton, ShuffleButton;
    #endregion


    #region Core Methods
    public void Awake()
    {
        //make this script a singleton
        if (instance == null)
        {
            instance = this;
        }
    }
    #endregion

    #region Help Options

    public void GetHelp()
    {
        if (GameManager.instance.player.CoinCount >= helpCost || isTutorial)
        {
            if (!isTutorial)
                GameManager.instance.DeductCoins(helpCost);

            // Reports the level number under the key "LevelId".
            Analytics.CustomEvent("CookieHelpUsed", new Dictionary<string, object>
              {
               { "LevelId", CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber},
              });

            //find the first incomplete cell
            var tile = TileManager.instance.sortedCookieTiles.FirstOrDefault(t => !t.isDiscovered);

            //find the first acceptable word that contains that cellNumber
            string cellNumbers = CookieGameplayScripts.instance.levelScript.allAcceptableAnswersCellNumbers.FirstOrDefault(c => c.Split(',').Contains(tile.CellNumber.ToString()));

            //find the word in allacceptanswers
            string answer = CookieGameplayScripts.instance.levelScript.allAcceptableAnswers[CookieGameplayScripts.instance.levelScript.allAcceptableAnswersCellNumbers.IndexOf(cellNumbers)];

            tile.RevealLetter(false);

            GameManager.instance.PlayCookieRevealWordClip();


            //call the word creation checker
            CheckforWordCreation(cellNumbers, answer);


            CookieGameplayScripts.instance.CheckForLevelFinish();
        }
        else
        {
            //bring up the coin shop
            QuickShopScript.instance.ShowMiniShopPopup();
        }

    }


    /// <summary>
    /// Counts discovered tiles among the answer's cells. When every cell is discovered, the word is
    /// counted as found, just as if the player had traced it.
    /// </summary>
    void CheckforWordCreation(string cellNumbers, string answer)
    {

        int discoveredCount = 0;

        foreach (string num in cellNumbers.Split(','))
        {
            var tile = TileManager.instance.allTiles.FirstOrDefault(t => t.CellNumber == int.Parse(num));
            if (tile.isDiscovered)
                discoveredCount++;
        }

        if (cellNumbers.Split(',').Length == discoveredCount)
        {
            GameManager.instance.PlayWordFoundClip();
            BravoScript.instance.CreateBravo(CookieGameplayScripts.instance.playerCorrectAnswers.Count);
            CookieGameplayScripts.instance.playerCorrectAnswers.Add(answer);
        }
    }

    public void ShuffleCookies()
    {
        GameManager.instance.PlayCookieShuffleClip();
        foreach (CookieLetter cookieLetter in LetterContainer.instance.allCookies)
        {
            // Each cookie slides to the container centre over 0.3 s, and each finished tween calls
            // PlaceLetters, once per cookie.
            cookieLetter.transform.DOMove(LetterContainer.instance.transform.position, 0.3f).OnComplete(() =>
            {
                //place letters 
                LetterContainer.instance.PlaceLetters(CookieGameplayScripts.instance.levelScript.currentLevel);
            });
        }
    }

    public void ResetHelp()
    {
        letterIndex = 0;
        answerIndex = 0;
        hintButton.interactable = true;
        ShuffleButton.interactable = true;
    }
    #endregion

}
