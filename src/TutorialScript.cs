using System.Collections.Generic;
using Assets.Scripts.Level_Scripts;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first-run tutorial. PlayerPrefs "tutorialstate" goes "" (new player) -> "promptShop" (first level
/// finished) -> "FinishedMenu" (the main menu has shown the shop and its gift).
/// </summary>
public class TutorialScript : MonoBehaviour
{
    public static TutorialScript instance;

    // Levels (from 1) that teach the game: no wheel and no story on them.
    public List<int> tutorialLevelNumbers = new List<int> { 1 };

    // The hand on cookie level 1 that shows how to link the first word.
    public GameObject hintHand;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "CookieMode" && LevelSelectManager.instance.selectedLevelNumber == 1
            && GameManager.instance.player.CookieModeFaCompletedLevels.Count == 0)
        {
            hintHand.SetActive(true);
            hintHand.transform.DOScale(1.2f, 0.5f).SetLoops(-1).SetId("hintHand");
        }
    }

    public void CheckForTutorialMainMenu()
    {
        if (PlayerPrefs.GetString("tutorialstate", string.Empty) == "promptShop")
        {
            SorryPopup.instance.ShowPopup("یک هدیه در فروشگاه منتظر شماست");
            SpiderScript.instance.ShowSpider(true);
            PlayerPrefs.SetString("tutorialstate", "FinishedMenu");
        }
    }

    /// <summary>Once, for a player whose donut 2 levels were joined to donut 1 (GameManager joins them past level 370).</summary>
    public void CheckForDonutLevelsCombinedAlert()
    {
        if (GameManager.instance.player.DonutMode1FaCompletedLevels.Count >= 370 && !PlayerPrefs.HasKey("donutLevelsCombinedAlert"))
        {
            SorryPopup.instance.ShowPopup("مراحل بخش دوم شیرینی به ادامه بخش اول اضافه شدند");
            PlayerPrefs.SetString("donutLevelsCombinedAlert", "shown");
        }
    }

    public void CheckForTutorialLevelFinish(GeneralLevel level)
    {
        PromptShopAfterFirstLevel(level.LevelNumber);
    }

    public void CheckForTutorialCookieLevelFinish(CookieLevel level)
    {
        PromptShopAfterFirstLevel(level.LevelNumber);
    }

    void PromptShopAfterFirstLevel(int levelNumber)
    {
        if (levelNumber == 0 && PlayerPrefs.GetString("tutorialstate", string.Empty) == string.Empty)
            PlayerPrefs.SetString("tutorialstate", "promptShop");
    }

    public void ShowFirstTimeDummyAnswerTut()
    {
        SorryPopup.instance.ShowPopup("کلمه اضافه پیدا کردید! \nکلمه های اضافه در فنجان جمع می شوند");
    }

    public void HideHintHand()
    {
        hintHand.SetActive(false);
    }
}
