/*
 * Runs the main menu scene. It switches between the leaderboard, home and shop tabs by tweening
 * the main camera. It also handles mode selection, which checks locks and can unlock a mode with
 * coins, and shows star counts and progress bars per mode and per language. Sound muting,
 * back-button quitting and a timed first-purchase prompt are handled here too. Start sets up the
 * shop button, the prompt and the shared UI, and can reopen mode select when returning from
 * gameplay. SelectMode stores the locked mode and language that UnlockModeWithCoin later uses.
 * SetStars fills the star count fields that SetProgressBars reads, and calls it itself, so the
 * counts are always current when the bars are drawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MainMenuScript : MonoBehaviour
{
    /// <summary>
    /// Set by Awake from the first instance to wake; a later instance leaves it pointing at the
    /// first one, and other scripts reach the menu through it.
    /// </summary>
    public static MainMenuScript instance;
    /// <summary>
    /// Camera targets for GoToTab; the three tab positions are where the camera is tweened for each
    /// tab.
    /// </summary>
    public Vector3 leaderboardTabPosition;
    public Vector3 homeTabPosition;
    public Vector3 shopTabPosition;
    public enum Tab {Leaderboard,Home,Shop};
    /// <summary>
    /// Seconds used by GoToTab for both the camera tween and every button scale tween.
    /// </summary>
    public float duration= .2f;
    /// <summary>
    /// Written by GoToTab before it chooses which sprites and scales to apply.
    /// </summary>
    public Tab currentTab = Tab.Home;
    public Sprite HomeButtonOn;
    public Sprite HomeButtonOff;
    public Sprite ShopButtonOn;
    public Sprite ShopButtonOff;
    /// <summary>
    /// Shown instead of ShopButtonOff when SetShopButtonState finds a spider event or a current
    /// offer.
    /// </summary>
    public Sprite ShopButtonGlow;
    public Sprite LeaderboardButtonOn;
    public Sprite LeaderboardButtonOff;
    public Button homeButton;
    public Button shopButton;
    public Button leaderboardButton;
    public Button donut1LangButton;
    public Button donut2LangButton;
    public Button bonzaLangButton;
    public Button cookieLangButton;
    public Sprite Lang_Fa_Sprite;
    public Sprite Lang_En_Sprite;
    public GameObject starBox_Donut_1;
    public GameObject starBox_Donut_2;
    public GameObject starBox_Bonza;
    public GameObject starBox_Cookie;
    public GameObject progressFill_Donut_1;
    public GameObject progressFill_Donut_2;
    public GameObject progressFill_Bonza;
    public GameObject progressFill_Cookie;
    public Text donut1Progress_Text;
    public Text donut2Progress_Text;
    public Text bonzaProgress_Text;
    public Text cookieProgress_Text;
    public Text donut1StarCount_Text;
    public Text donut2StarCount_Text;
    public Text bonzaStarCount_Text;
    public Text cookieStarCount_Text;
    public GameObject notEnoughStarsPanel;
    public Text notEnoughStarsText;
    public Button unlockModeButton;
    public Text unlockModeButton_Text;
    public Text txtCoinCount;
    public Text txtStarCount;
    public GameObject topStarBox;
    public GameObject mainMenu;
    public GameObject modeSelect;
    /// <summary>
    /// World-space length a fill bar moves at 100 percent; SetProgressBars moves each fill by this
    /// times the fraction done, e.g. 1.49 × 0.5 = 0.745.
    /// </summary>
    public float fullProgressDistance = 1.49f;
    /// <summary>
    /// Together with languageToUnlock, set by SelectMode only when a locked mode is tapped, then
    /// passed by UnlockModeWithCoin; until such a tap they hold their default enum values.
    /// </summary>
    private EnumHelpers.GameplayModes gameModeToUnlock;
    private EnumHelpers.Lang languageToUnlock;
    /// <summary>
    /// Coin price handed to GameManager.UnlockModeWithCoin for any mode and language.
    /// </summary>
    private int coinNeededToUnlock= 2000;
    public GameObject loadingPanel;
    public GameObject SignupPopup;
    public Sprite soundOn;
    public Sprite soundOff;
    public Button soundButton;

    public Button cafebazaarCommentButton;
    public GameObject shopButtonGlowMask;
    public  GameObject callToActionShop;
    public Text callToActionShopText;
    public GameObject levelSelectPanel;

    public void Awake(){
        if(instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// Armed by the first back press on the main menu and cleared two seconds later by TriggerQuit,
    /// so only a second press inside that window quits.
    /// </summary>
    bool quitTrigger = false;
    public void Update()
    {
        // On Android, Unity reports the back button as KeyCode.Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (mainMenu.activeInHierarchy)
            {
                if (quitTrigger==true)
                {
                    Application.Quit();
                }
                else
                {
                    AndroidDialogAndToastBinding.instance.toastLong("برای خروج دوبار دکمه back را بزنید");
                    quitTrigger = true;
                    StartCoroutine(TriggerQuit());
                }
            }
            else
            {
                // Away from the main menu, back returns from mode select instead of starting the
                // quit sequence.
                CloseModeSelect();
            }
        }
    }
    /// <summary>
    /// Each first press starts its own coroutine; after two seconds it disarms the quit flag.
    /// </summary>
    public IEnumerator TriggerQuit()
    {
        
        yield return new WaitForSeconds(2f);
        quitTrigger = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        TutorialScript.instance.CheckForTutorialMainMenu();
        
        // The rating button is hidden on every start; RateCafeBazaar hides it again after use.
        this.cafebazaarCommentButton.gameObject.SetActive(false);
        SetShopButtonState();
        ShowCallToActionshop();
        // GameManager.SetUiElements is called rather than the local one, so the shared manager
        // decides which UI gets refreshed.
        GameManager.instance.SetUiElements();
        // On return from gameplay, mode select and the previously chosen mode's level panel reopen
        // directly. The flag is cleared so the next load shows the main menu. A mode that is now
        // locked would show the lock panel instead.
        if(GameManager.instance.backToLevelSelect)
        {
            mainMenu.SetActive(false);
            modeSelect.SetActive(true);
            SelectMode(GameManager.instance.selectedMode.ToString());
            GameManager.instance.backToLevelSelect = false;
        }
    }
    /// <summary>
    /// The Play button swaps the main menu for mode select. It disables the swipe menu's drag so
    /// tabs can't be dragged while mode select is open.
    /// </summary>
    public void OnPointerDownPlay()
    {
        SwipeMenuScript.instance.DisableDragMenu();
        mainMenu.SetActive(false);
        modeSelect.SetActive(true);
        GameManager.instance.PlayTapClip();
        TutorialScript.instance.CheckForDonutLevelsCombinedAlert();
    }
    /// <summary>
    /// The loading panel is turned on before the async load starts. The coroutine yields on the
    /// AsyncOperation, so it resumes only when the new scene has loaded.
    /// </summary>
    public IEnumerator LoadScene(string sceneName)
    {
        loadingPanel.SetActive(true);

        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        
               
        yield return async;
    }
    public void LeaderBoardButtonClicked()
    {
        GoToTab(leaderboardTabPosition,Tab.Leaderboard);
        GameManager.instance.PlayTapClip();
    }
    public void ShopButtonClicked()
    {
        GoToTab(shopTabPosition,Tab.Shop);
        GameManager.instance.PlayTapClip();
    }
    public void HomeButtonClicked()
    {
        GoToTab(homeTabPosition,Tab.Home);
        GameManager.instance.PlayTapClip();
    }


    /// <summary>
    /// Tweens the camera to the tab and marks the chosen tab's button as on and enlarged, with the
    /// other two off and shrunk. The glow mask is hidden first; SetShopButtonState may turn it back
    /// on for Home and Leaderboard, but the Shop tab leaves it off.
    /// </summary>
    public void GoToTab(Vector3 tabPosition, Tab tab)
    {
        shopButtonGlowMask.SetActive(false);
        // DOTween.To gets and sets Camera.main's position through lambdas, so the camera moves
        // linearly to tabPosition over duration seconds.
        DOTween.To(() => Camera.main.transform.position, x => Camera.main.transform.position = x, tabPosition, duration).SetEase(Ease.Linear);
        currentTab = tab;
        // The selected tab button scales to bigScale and the other two to smallScale, both over
        // the same duration as the camera.
        Vector3 smallScale = new Vector3(0.65f, 0.65f, 0.65f);
        Vector3 bigScale = new Vector3(0.8f, 0.8f, 1f);
        if(currentTab ==Tab.Home)
        {
            homeButton.image.sprite = HomeButtonOn;
            SetShopButtonState();
            leaderboardButton.image.sprite = LeaderboardButtonOff;

            
            homeButton.transform.DOScale(bigScale, duration);
            shopButton.transform.DOScale(smallScale, duration);
            leaderboardButton.transform.DOScale(smallScale, duration);

        }
        else if (currentTab == Tab.Shop)
        {
            homeButton.image.sprite = HomeButtonOff;
            shopButton.image.sprite = ShopButtonOn;
            leaderboardButton.image.sprite = LeaderboardButtonOff;


            homeButton.transform.DOScale(smallScale, duration);
            shopButton.transform.DOScale(bigScale, duration);
            leaderboardButton.transform.DOScale(smallScale, duration);
            // Opening the shop shows the offer figure and hides the spider, except while the
            // tutorial state is "promptShop".
            if (PlayerPrefs.GetString("tutorialstate") != "promptShop")
            {
                SpiderScript.instance.ShowSpider(false);
                OfferScript.instance.ShowOfferFigure();
            }
        }
        else if (currentTab == Tab.Leaderboard)
        {
            homeButton.image.sprite = HomeButtonOff;
            SetShopButtonState();
            leaderboardButton.image.sprite = LeaderboardButtonOn;

            homeButton.transform.DOScale(smallScale, duration);
            shopButton.transform.DOScale(smallScale, duration);
            leaderboardButton.transform.DOScale(bigScale, duration);

           // A null or empty user id opens the signup popup; the tab switch above still happens.
           if( string.IsNullOrEmpty( GameManager.instance.player.UserId))
            {
                SignupPopup.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Refreshes the current offer first, then shows the glow sprite and mask when it is spider
    /// time or an offer exists. The else branch only swaps the sprite and leaves the mask as it is.
    /// </summary>
    private void SetShopButtonState()
    {
        OfferScript.GetCurrentOffer();
        if (SpiderScript.instance.IsSpideyTime() || (!string.IsNullOrEmpty(OfferScript.currentOffer)))
        {
            shopButton.image.sprite = ShopButtonGlow;
            shopButtonGlowMask.SetActive(true);
        }
        else
        {
        shopButton.image.sprite = ShopButtonOff;
        }
    }
    public void ChangeLanguage(string gameModeString)
    {
        // Enum.Parse throws ArgumentException if the button passes a name that isn't a
        // GameplayModes member.
        var gameMode = (EnumHelpers.GameplayModes)System.Enum.Parse(typeof(EnumHelpers.GameplayModes), gameModeString);
        GameManager.instance.ChangeLanguage(gameMode);
        // Star counts depend on each mode's language, so language sprites and stars are redrawn
        // after GameManager switches the language.
        SetLangButtons();
        SetStars();
        GameManager.instance.PlayTapClip();
    }
    public void SetLangButtons()
    {
        // Each mode shows the Fa sprite only when its language is Fa; any other value shows the En
        // sprite.
        donut1LangButton.image.sprite = (GameManager.instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa) ? Lang_Fa_Sprite : Lang_En_Sprite;
        donut2LangButton.image.sprite = (GameManager.instance.player.DonutMode2Lang == EnumHelpers.Lang.Fa) ? Lang_Fa_Sprite : Lang_En_Sprite;
        bonzaLangButton.image.sprite = (GameManager.instance.player.BonzaModeLang== EnumHelpers.Lang.Fa) ? Lang_Fa_Sprite : Lang_En_Sprite;
        cookieLangButton.image.sprite = (GameManager.instance.player.CookieModeLang == EnumHelpers.Lang.Fa) ? Lang_Fa_Sprite : Lang_En_Sprite;

    }
    /// <summary>
    /// Only the coin text, total star text and sound sprite are refreshed here; the audio volume
    /// itself is set by ChangeMute.
    /// </summary>
    public void SetUiElements()
    {
        txtCoinCount.text = GameManager.instance.player.CoinCount.ToString();
        txtStarCount.text = StarScripts.totalStars().ToString();
        if(GameManager.instance.isMute)
        {
            soundButton.GetComponent<Image>().sprite = soundOff;

        }
        else
        {
            soundButton.GetComponent<Image>().sprite = soundOn;

        }
    }

    /// <summary>
    /// Enlarges the coin text to scale 3 and adds the coins at once, then refreshes the UI and
    /// saves the player. After 0.5 seconds the text shrinks back to scale 2. The coin count jumps;
    /// it is not counted up over time.
    /// </summary>
    public IEnumerator IncrementCoins(int increasedCoins, float duration)
    {
        txtCoinCount.transform.DOScale(new Vector3(3, 3, 3), 0.2f);
        GameManager.instance.PlayGetCoinClip();
        GameManager.instance.player.CoinCount = GameManager.instance.player.CoinCount + increasedCoins;
        GameManager.instance.SetUiElements();
        GameManager.instance.player.Save();
        yield return new WaitForSeconds(0.5f);
        txtCoinCount.transform.DOScale(new Vector3(2, 2, 2), 0.2f);
    }


    /// <summary>
    /// Three outcomes: JellyMode always shows the panel without an unlock button. A locked mode
    /// stores its mode and current language and shows the panel with the button. An unlocked mode
    /// becomes GameManager.selectedMode and opens the level select panel.
    /// </summary>
    public void SelectMode(string gameModeString)
    {
        var gameMode = (EnumHelpers.GameplayModes)System.Enum.Parse(typeof(EnumHelpers.GameplayModes), gameModeString);
        if (gameMode == EnumHelpers.GameplayModes.JellyMode)
        {
            // Passing false hides the unlock button, since this mode can't be bought.
            ShowNotEnoughStarsPanel("این بخش در آپدیت های بعدی \nبه بازی اضافه خواهد شد",false);
            this.unlockModeButton.gameObject.SetActive(false);
            return;
        }
       bool  isLocked = GameManager.instance.isModeLocked(gameMode);

        string notEnoughStarsExtraText = string.Empty;
        if (isLocked)
        {
            // Fa is the default for locked modes not listed below; the branches replace it with
            // the player's current language for that mode.
            languageToUnlock = EnumHelpers.Lang.Fa;
            gameModeToUnlock = gameMode;
            if (gameMode == EnumHelpers.GameplayModes.DonutMode_1)
            {
                languageToUnlock = GameManager.instance.player.DonutMode1Lang;
            }else if (gameMode == EnumHelpers.GameplayModes.DonutMode_2)
            {
                languageToUnlock = GameManager.instance.player.DonutMode2Lang;

            }
            else if (gameMode == EnumHelpers.GameplayModes.BonzaMode)
            {
                languageToUnlock = GameManager.instance.player.BonzaModeLang;

            }
            else if (gameMode == EnumHelpers.GameplayModes.CookieMode)
            {
                languageToUnlock = GameManager.instance.player.CookieModeLang;

            }
            // A Fa lock gets a mode-specific message only for Bonza and Donut 2, and other
            // Fa-locked modes show an empty message. Any En lock shows the single message about
            // playing the Persian levels first.
            if (languageToUnlock == EnumHelpers.Lang.Fa)
            {
                if(gameMode == EnumHelpers.GameplayModes.BonzaMode)
                {
                    notEnoughStarsExtraText = "شما باید 300 مرحله از بخش شیرینی\nرا بازی کنید تا این بخش آزاد شود"; 
                }
                else if(gameMode == EnumHelpers.GameplayModes.DonutMode_2)
                {
                    notEnoughStarsExtraText ="شما باید تمام مراحل بخش شیرینی\nرا بازی کنید تا این بخش آزاد شود";
                }

            }
            else
            {
               notEnoughStarsExtraText = "شما باید 30 مرحله فارسی از این بخش\nرا بازی کنید تا بخش انگلیسی آزاد شود";

            }
            ShowNotEnoughStarsPanel(notEnoughStarsExtraText,true);
        }
        else
        {
            // Selection is stored on GameManager so gameplay and the return path in Start can read
            // it.
            GameManager.instance.selectedMode = gameMode;
            GameManager.instance.PlayTapClip();
            this.levelSelectPanel.SetActive(true);
        }
    }
    /// <summary>
    /// The text goes through faConvert before display. The fail clip plays each time the panel
    /// opens, including the JellyMode notice.
    /// </summary>
    void ShowNotEnoughStarsPanel(string textToShow,bool isButtonActive = true)
    {
        notEnoughStarsText.text = textToShow.faConvert();
        unlockModeButton.gameObject.SetActive(isButtonActive);
        GameManager.instance.PlayFailClip();
        notEnoughStarsPanel.SetActive(true);

    }
    /// <summary>
    /// Acts on whatever mode and language the last locked SelectMode stored. SetStars ends by
    /// calling LockScript.SetLocks, so the lock icons update with the stars.
    /// </summary>
    public void UnlockModeWithCoin()
    {
        GameManager.instance.UnlockModeWithCoin(gameModeToUnlock, languageToUnlock, coinNeededToUnlock);
        notEnoughStarsPanel.SetActive(false);
        SetStars();
    }
    public void CloseNotEnoughStarsPanel()
    {
        // Makes the unlock button visible again after the JellyMode notice hid it.
        this.unlockModeButton.gameObject.SetActive(true);
        notEnoughStarsPanel.SetActive(false);
        GameManager.instance.PlayTapClip();
    }
    /// <summary>
    /// Also hides the level select panel and the top star box, so mode select always closes back to
    /// a bare main menu; the back key calls this too.
    /// </summary>
    public void CloseModeSelect()
    {
        modeSelect.SetActive(false);
        levelSelectPanel.SetActive(false);
        mainMenu.SetActive(true);
        topStarBox.SetActive(false);
        GameManager . instance . PlayTapClip();
    }
    /// <summary>
    /// These four counts are written by SetStars and read by SetProgressBars for the star text and
    /// the thresholds; a mode whose language is neither Fa nor En keeps its previous count.
    /// </summary>
    public int donut1StarCount = 0;
    public int donut2StarCount = 0;
    public int bonzaStarCount = 0;
    public int cookieStarCount = 0;
    /// <summary>
    /// For each mode, picks the star calculation that matches that mode's current language, then
    /// redraws star boxes, progress bars and locks in that order.
    /// </summary>
    public void SetStars()
    {

        if (GameManager.instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa)
        {
            donut1StarCount = StarScripts.CalculateDonut_1_Fa_Stars();
        }
        else if (GameManager.instance.player.DonutMode1Lang == EnumHelpers.Lang.En)
        {
            donut1StarCount = StarScripts.CalculateDonut_1_En_Stars();
        }
        if(GameManager.instance.player.DonutMode2Lang == EnumHelpers.Lang.Fa)
        {
            donut2StarCount = StarScripts.CalculateDonut_2_Fa_Stars();
        }
        else if (GameManager.instance.player.DonutMode2Lang == EnumHelpers.Lang.En)
        {
            donut2StarCount = StarScripts.CalculateDonut_2_En_Stars();
        }
        if (GameManager.instance.player.BonzaModeLang == EnumHelpers.Lang.Fa)
        {
            bonzaStarCount = StarScripts.CalculateBonza_Fa_Stars();
        }
        else if (GameManager.instance.player.BonzaModeLang == EnumHelpers.Lang.En)
        {
            bonzaStarCount = StarScripts.CalculateBonza_En_Stars();
        }
        if (GameManager.instance.player.CookieModeLang == EnumHelpers.Lang.Fa)
        {
            cookieStarCount = StarScripts.CalculateCookie_Fa_Stars();
        }
        else if (GameManager.instance.player.CookieModeLang == EnumHelpers.Lang.En)
        {
            cookieStarCount = StarScripts.CalculateCookie_En_Stars();
        }
        SetUiStars(starBox_Donut_1, donut1StarCount);
        SetUiStars(starBox_Donut_2, donut2StarCount);
        SetUiStars(starBox_Bonza, bonzaStarCount);
        SetUiStars(starBox_Cookie, cookieStarCount);
        SetProgressBars();

        LockScript.instance.SetLocks();
    }
    /// <summary>
    /// Walks the box's children in hierarchy order, hiding each and then turning it back on while
    /// fewer than starCount are shown. For example, 2 stars with 3 children shows the first two.
    /// Zero or a negative count shows none, and a count above the child count shows all.
    /// </summary>
    void SetUiStars(GameObject starBox,int starCount)
    {
        int i = 0;
        foreach (Transform child in starBox.transform)
        {
            
            child.gameObject.SetActive(false);
            if (i < starCount)
            {
                child.gameObject.SetActive(true);
                i++;
            }

        }

    }
    /// <summary>
    /// Each fill first snaps back to x = -1.28 so the offset below isn't added on top of last
    /// time's. The LevelsToStar lists are read as cumulative level thresholds: entry i is the
    /// completed-level count reached with star i + 1. Progress is the completed levels past the
    /// current threshold, divided by the gap to the next one.
    /// </summary>
    public void SetProgressBars()
    {
        progressFill_Donut_1.transform.position = new Vector3(-1.28f, progressFill_Donut_1.transform.position.y, progressFill_Donut_1.transform.position.z);
        progressFill_Donut_2.transform.position = new Vector3(-1.28f, progressFill_Donut_2.transform.position.y, progressFill_Donut_2.transform.position.z);
        progressFill_Bonza.transform.position = new Vector3(-1.28f, progressFill_Bonza.transform.position.y, progressFill_Bonza.transform.position.z);
        progressFill_Cookie.transform.position = new Vector3(-1.28f, progressFill_Cookie.transform.position.y, progressFill_Cookie.transform.position.z);
        int currentLevelStars_Donut_1 = 0;
        int nextLevelStars_Donut_1 = 0;
        int currentLevelStars_Donut_2 = 0;
        int nextLevelStars_Donut_2 = 0;
        int currentLevelStars_Bonza = 0;
        int nextLevelStars_Bonza = 0;
        int currentLevelStars_Cookie = 0;
        int nextLevelStars_Cookie = 0;
        int donut1levelCount = 0;
        int donut2levelCount = 0;
        int bonzaLevelCount = 0;
        int cookieLevelCount = 0;
        if (GameManager.instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa)
        {
            // With zero stars the current threshold is 0; otherwise it is the entry for the last
            // star earned.
            currentLevelStars_Donut_1 = donut1StarCount == 0 ? 0 : StarScripts.Donut1LevelsToStar_Fa[donut1StarCount - 1];
            
            // Once every star is earned there is no next entry, so next is set to current + 1,
            // which keeps totalLevels at 1 and the division defined.
            if (donut1StarCount == StarScripts.Donut1LevelsToStar_Fa.Count)
            {
                nextLevelStars_Donut_1 = currentLevelStars_Donut_1 + 1;
            }
            else
            {
                nextLevelStars_Donut_1 = StarScripts.Donut1LevelsToStar_Fa[donut1StarCount];
            }
            
            // Worked example with thresholds [10, 25, 45] and 1 star: current 10, next 25; 16
            // completed levels gives levelCount 16 − 10 = 6.
            donut1levelCount = (GameManager.instance.player.DonutMode1FaCompletedLevels.Count - currentLevelStars_Donut_1);
            
        }
        else if (GameManager.instance.player.DonutMode1Lang == EnumHelpers.Lang.En)
        {
            currentLevelStars_Donut_1 = donut1StarCount == 0 ? 0 : StarScripts.Donut1LevelsToStar_En[donut1StarCount - 1];
            if (donut1StarCount == StarScripts.Donut1LevelsToStar_En.Count)
            {
                nextLevelStars_Donut_1 = currentLevelStars_Donut_1 + 1;
            }
            else
            {
                nextLevelStars_Donut_1 = StarScripts.Donut1LevelsToStar_En[donut1StarCount];
            }
            donut1levelCount = (GameManager.instance.player.DonutMode1EnCompletedLevels.Count - currentLevelStars_Donut_1);
        }
        float progressDistance;
        // The variable holds the level gap between thresholds, not a total; continuing the
        // example, 25 − 10 = 15. The same variable is reused for each mode below.
        int totalLevels = (nextLevelStars_Donut_1 - currentLevelStars_Donut_1);
        // The float cast avoids integer division, and the int cast truncates the result: 6 / 15 =
        // 0.4 becomes "40%", and 2 / 3 becomes "66%".
        donut1Progress_Text.text = ((int)(100 * (((float)donut1levelCount/totalLevels)))) + "%";
        donut1StarCount_Text.text = this.donut1StarCount.ToString();
        // Continuing the example, 1.49 / 15 × 6 = 0.596, which moves the fill from -1.28 to
        // -0.684.
        progressDistance = (fullProgressDistance/ totalLevels *donut1levelCount);
        progressFill_Donut_1.transform.position = new Vector3(progressFill_Donut_1.transform.position.x + progressDistance, progressFill_Donut_1.transform.position.y, progressFill_Donut_1.transform.position.z);


        // Same scheme for Donut 2, using its Fa or En threshold list and completed-level list.
        if (GameManager.instance.player.DonutMode2Lang == EnumHelpers.Lang.Fa)
        {
            currentLevelStars_Donut_2 = donut2StarCount ==0? 0 : StarScripts.Donut2LevelsToStar_Fa[donut2StarCount - 1];
            if (donut2StarCount == StarScripts.Donut2LevelsToStar_Fa.Count)
            {
                nextLevelStars_Donut_2 = currentLevelStars_Donut_2+ 1;
            }
            else
            {
                nextLevelStars_Donut_2 = StarScripts.Donut2LevelsToStar_Fa[donut2StarCount];
            }

            donut2levelCount = (GameManager.instance.player.DonutMode2FaCompletedLevels.Count - currentLevelStars_Donut_2);

        }
        else if (GameManager.instance.player.DonutMode2Lang == EnumHelpers.Lang.En)
        {
            currentLevelStars_Donut_2 = donut2StarCount == 0 ? 0 : StarScripts.Donut2LevelsToStar_En[donut2StarCount - 1];
            if (donut2StarCount == StarScripts.Donut2LevelsToStar_En.Count)
            {
                nextLevelStars_Donut_2 = currentLevelStars_Donut_2 + 1;
            }
            else
            {
                nextLevelStars_Donut_2 = StarScripts.Donut2LevelsToStar_En[donut2StarCount];
            }
            donut2levelCount = (GameManager.instance.player.DonutMode2EnCompletedLevels.Count - currentLevelStars_Donut_2);
        }
        totalLevels = (nextLevelStars_Donut_2 - currentLevelStars_Donut_2);
        donut2Progress_Text.text = ((int)(100 * (((float)donut2levelCount / totalLevels)))) + "%";
        donut2StarCount_Text.text = this.donut2StarCount.ToString();
        progressDistance = (fullProgressDistance / totalLevels * donut2levelCount);
        progressFill_Donut_2.transform.position = new Vector3(progressFill_Donut_2.transform.position.x + progressDistance, progressFill_Donut_2.transform.position.y, progressFill_Donut_2.transform.position.z);

        // Same scheme for Bonza.
        if (GameManager.instance.player.BonzaModeLang == EnumHelpers.Lang.Fa)
        {
            currentLevelStars_Bonza = bonzaStarCount == 0 ? 0 : StarScripts.BonzaLevelsToStar_Fa[bonzaStarCount - 1];
            if (bonzaStarCount == StarScripts.BonzaLevelsToStar_Fa.Count)
            {
                nextLevelStars_Bonza = currentLevelStars_Bonza + 1;
            }
            else
            {
                nextLevelStars_Bonza = StarScripts.BonzaLevelsToStar_Fa[bonzaStarCount];
            }
            bonzaLevelCount = (GameManager.instance.player.BonzaModeFaCompletedLevels.Count - currentLevelStars_Bonza);
        }
        else if (GameManager.instance.player.BonzaModeLang == EnumHelpers.Lang.En)
        {
            currentLevelStars_Bonza = bonzaStarCount == 0 ? 0 : StarScripts.BonzaLevelsToStar_En[bonzaStarCount - 1];
            if (bonzaStarCount == StarScripts.BonzaLevelsToStar_En.Count)
            {
                nextLevelStars_Bonza = currentLevelStars_Bonza + 1;
            }
            else
            {
                nextLevelStars_Bonza = StarScripts.BonzaLevelsToStar_En[bonzaStarCount];
            }
            bonzaLevelCount = (GameManager.instance.player.BonzaModeEnCompletedLevels.Count - currentLevelStars_Bonza);
        }
        totalLevels = (nextLevelStars_Bonza - currentLevelStars_Bonza);
        bonzaProgress_Text.text = ((int)(100 * (((float)bonzaLevelCount / totalLevels)))) + "%";
        bonzaStarCount_Text.text = this.bonzaStarCount.ToString();
        progressDistance = (fullProgressDistance / totalLevels * bonzaLevelCount);
        progressFill_Bonza.transform.position = new Vector3(progressFill_Bonza.transform.position.x + progressDistance, progressFill_Bonza.transform.position.y, progressFill_Bonza.transform.position.z);

        // Same scheme for Cookie; it is the last bar and the end of the method.
        if (GameManager.instance.player.CookieModeLang == EnumHelpers.Lang.Fa)
        {
            currentLevelStars_Cookie = cookieStarCount == 0 ? 0 : StarScripts.CookieLevelsToStar_Fa[cookieStarCount - 1];
            if (cookieStarCount == StarScripts.CookieLevelsToStar_Fa.Count)
            {
                nextLevelStars_Cookie = currentLevelStars_Cookie + 1;
            }
            else
            {
                nextLevelStars_Cookie = StarScripts.CookieLevelsToStar_Fa[cookieStarCount];
            }

            cookieLevelCount = (GameManager.instance.player.CookieModeFaCompletedLevels.Count - currentLevelStars_Cookie);

        }
        else if (GameManager.instance.player.CookieModeLang == EnumHelpers.Lang.En)
        {
            currentLevelStars_Cookie = cookieStarCount == 0 ? 0 : StarScripts.CookieLevelsToStar_En[cookieStarCount - 1];
            if (cookieStarCount == StarScripts.CookieLevelsToStar_En.Count)
            {
                nextLevelStars_Cookie = currentLevelStars_Cookie + 1;
            }
            else
            {
                nextLevelStars_Cookie = StarScripts.CookieLevelsToStar_En[cookieStarCount];
            }
            cookieLevelCount = (GameManager.instance.player.CookieModeEnCompletedLevels.Count - currentLevelStars_Cookie);
        }
        totalLevels = (nextLevelStars_Cookie - currentLevelStars_Cookie);
        cookieProgress_Text.text = ((int)(100 * (((float)cookieLevelCount / totalLevels)))) + "%";
        cookieStarCount_Text.text = this.cookieStarCount.ToString();
        progressDistance = (fullProgressDistance / totalLevels * cookieLevelCount);
        progressFill_Cookie.transform.position = new Vector3(progressFill_Cookie.transform.position.x + progressDistance, progressFill_Cookie.transform.position.y, progressFill_Cookie.transform.position.z);
    }
    public void ShowToast()
    {
        AndroidDialogAndToastBinding.instance.toastShort("Test Toast");
    }

    /// <summary>
    /// AudioListener.volume is global, so 0 silences every audio source in the scene, not just menu
    /// clips. The flag lives on GameManager so it persists past this menu.
    /// </summary>
    public void ChangeMute()
    {
       
        GameManager.instance.isMute = !GameManager.instance.isMute;
        if (GameManager.instance.isMute)
        {
            soundButton.GetComponent<Image>().sprite = soundOff;
            AudioListener.volume = 0;
        }
        else
        {
            soundButton.GetComponent<Image>().sprite = soundOn;
            AudioListener.volume = 1;
        }

    }
    /// <summary>
    /// Builds an Android intent through JNI: the ACTION_EDIT action, the store details URI, and the
    /// store's package so only that app handles it. The intent is started from Unity's current
    /// activity.
    /// </summary>
    public void RateCafeBazaar()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=com.example.wordgame");
        intentObject.Call<AndroidJavaObject>("setData", uriObject);
        intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
        // Records in PlayerPrefs that the rating page was opened, then hides the button.
        PlayerPrefs.SetString("cafeBazaarComment", "true");
        this.cafebazaarCommentButton.gameObject.SetActive(false);
    }
    /// <summary>
    /// Scenes loaded by name must be in the build settings for LoadSceneAsync to find them.
    /// </summary>
    public void LoadOnlineMode()
    {
        StartCoroutine(LoadScene("OnlineGameplay"));
    }
    public void LoadCookieMode()
    {
        StartCoroutine(LoadScene("CookieMode"));
    }
   /// <summary>
   /// Shown only while days remain in the five-day window, the player has no shop logs, the
   /// tutorial state is "FinishedMenu" and the prompt hasn't yet been shown this session.
   /// </summary>
   public void ShowCallToActionshop()
    {
        // TimeSpan.Days truncates: registered 2 days 10 hours ago gives 5 − 2 = 3 days left.
        int remainedDays = 5- ((DateTime.Now) - (GameManager.instance.player.RegistrationDate)).Days;
        string textToWrite = string.Empty;
        if (remainedDays > 0 && GameManager.instance.shopLogs.Count == 0 && PlayerPrefs.GetString("tutorialstate") =="FinishedMenu")
        {
            if (!GameManager.instance.isCTAShown)
            {
                if (remainedDays > 1)
                {

                    callToActionShop.SetActive(true);
                    GameManager.instance.isCTAShown = true;
                    textToWrite = remainedDays + " روز";
                }
                else if (remainedDays == 1)
                {
                    // The hours left of the five days.
                    int remainedHours = (GameManager.instance.player.RegistrationDate.AddDays(5) - DateTime.Now).Hours;
                    // TimeSpan.Hours is only the hour part, 0 to 23. On the last day, 4 days 10
                    // hours elapsed leaves 14 hours.
                    if (remainedHours >= 0)
                    {
                        callToActionShop.SetActive(true);
                        GameManager.instance.isCTAShown = true;
                        textToWrite = remainedHours + " ساعت";
                    }
                }
                // This line runs whenever the prompt hasn't been shown, even if neither branch
                // activated it; textToWrite is then empty.
                this.callToActionShopText.text = ("یک پیشنهاد ویژه برای شما \nدر اولین خرید \n \nزمان باقیمانده برای استفاده " + textToWrite).faConvert();
            }
            
        }
    }
    public void CloseCallToActionshop()
    {
        this.callToActionShop.SetActive(false);
    }
    /// <summary>
    /// The shop type is set before buying so the shop handles the call-to-action item. If the
    /// purchase throws, the exception message goes to SorryPopup and the prompt stays open, because
    /// the SetActive(false) is skipped.
    /// </summary>
    public void CallToActionBuy()
    {
       try{            
            GameManager.instance.shopType = EnumHelpers.ShopTypes.CallToActionShop;
            ShopScript.instance.BuyCallToActionItem();
            this.callToActionShop.SetActive(false);
        }
        catch(Exception e)
        {
            SorryPopup.instance.ShowPopup(e.Message);
        }
        }
    
    /// <summary>
    /// The online button only shows an "added in a later update" popup; it does not call
    /// LoadOnlineMode.
    /// </summary>
    public void OnlinePlayOnPointerDown()
    {
       
        SorryPopup.instance.ShowPopup("بخش آنلاین بازی در آپدیت بعدی \nاضافه خواهد شد");
    }
}
