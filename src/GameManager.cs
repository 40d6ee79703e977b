/*
 * Holds the app-wide state as a singleton that survives scene loads: player data, the selected
 * mode and language, and per-mode level file paths. Awake fixes the order: load player data, build
 * encryptionKey, merge old donut progress, then decrypt the Persian level lists into caches that
 * gameplay scripts reuse. SetFilePaths rewrites each path's "-fa"/"-en" suffix from the player's
 * per-mode language, and every encrypted Load* call reads whichever file the path points at then.
 * The class also handles coin-based unlocks and lock checks. It plays sound effects through its
 * AudioSource and keeps cookie-level status in ObscuredPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;
using Newtonsoft.Json;
using Assets.Scripts.Level_Scripts;
using System.Text;
using UnityEngine.UI;
using UnityEngine.Analytics;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Loaded in Awake. Every change made in this class is written back through player.Save.
    /// </summary>
    [HideInInspector]
    public Player player;
    [HideInInspector]
    public PlayerExtra playerExtra;
    [HideInInspector]
    public List<ShopLog> shopLogs;

    /// <summary>
    /// Gameplay scripts read and set these. IsLastLevel picks its completed list from both, and
    /// Awake resets selectedMode to DonutMode_1.
    /// </summary>
    public EnumHelpers.Lang selectedLang;
    public EnumHelpers.GameplayModes selectedMode;

    /// <summary>
    /// Each path starts with a "-fa" suffix, and SetFilePaths swaps it in place. The paths are
    /// Resources paths without a file extension.
    /// </summary>
    private string patterns1JsonPath = string.Format("{0}/{1}", "Levels", "patterns-fa");
    private string patterns2JsonPath = string.Format("{0}/{1}", "Levels", "patterns-fa");

    private string donut1LevelsJsonPath = string.Format("{0}/{1}", "Levels", "donut1-levels-fa");
    private string donut2LevelsJsonPath = string.Format("{0}/{1}", "Levels", "donut2-levels-fa");
    private string bonzaLevelsJsonPath = string.Format("{0}/{1}", "Levels", "bonza-levels-fa");
    private string cookieLevelsJsonPath = string.Format("{0}/{1}", "Levels", "cookie-levels-fa");
    private string jellyLevelsJsonPath = string.Format("{0}/{1}", "Levels", "jelly-levels-fa");
    /// <summary>
    /// SetFilePaths never rewrites the online, jelly and story paths, so they always point at the
    /// file set here.
    /// </summary>
    private string onlineLevelsJsonPath = string.Format("{0}/{1}", "Levels", "online-levels-fa");
    private string storyJsonPath = string.Format("{0}/{1}", "Levels", "StoryJson");

    [HideInInspector]
    public List<StoryNode> allStory = new List<StoryNode>();
    /// <summary>
    /// These are the Persian caches, filled once by LoadAllLevels in Awake. DonutGameplayScripts
    /// reuses allFaPatterns and allDonut1FaLevels instead of decrypting again.
    /// </summary>
    [HideInInspector]
    public List<Pattern> allFaPatterns = new List<Pattern>();
    [HideInInspector]
    public List<GeneralLevel> allDonut1FaLevels = new List<GeneralLevel>();
    [HideInInspector]
    public List<GeneralLevel> allDonut2FaLevels = new List<GeneralLevel>();
    [HideInInspector]
    public List<GeneralLevel> allBonzaFaLevels = new List<GeneralLevel>();
    [HideInInspector]
    public List<Assets.Scripts.Level_Scripts.CookieLevel> allCookieFaLevels = new List<Assets.Scripts.Level_Scripts.CookieLevel>();

    /// <summary>
    /// levelStringText holds a JSON list of byte arrays, and SetLevelString joins them into
    /// encryptionKey.
    /// </summary>
    private List<byte[]> levelStrings;
    public TextAsset levelStringText;
    private string encryptionKey;

    public List<GeneralLevel> allCurrentModeLevels;
    public static GameManager instance;

    [SerializeField]
    private AudioClip tapClip, levelFinishClip, getCoinClip, failClip, wordFoundClip, wheelWin, wheelRotate;
    [SerializeField]
    private AudioClip cookie_revealWord, cookie_chooseCookie, cookie_shuffle, cookie_WrongWord, cookie_duplicateWord, cookie_dummyWordFound;
    [SerializeField]
    private AudioClip donut_Help, donut_chooseTile, donut_swipeTiles;
    [SerializeField]
    private AudioClip skipDialog;
    private string oneSignalAppId = "YOUR_ONESIGNAL_APP_ID";
    string str = "YOUR_KEY";
    [HideInInspector]
    public bool isBazaarVerificationNeeded;
    public bool isMute = false;
    /// <summary>
    /// These map a cookie level number to a saved flag, one dictionary per language. They are
    /// stored as JSON in ObscuredPrefs.
    /// </summary>
    public Dictionary<int, bool> cookieFaLevelStatus, cookieEnLevelStatus;
    public EnumHelpers.ShopTypes shopType;
    [HideInInspector]
    public string currentSeasonName;
    public bool isCTAShown;
    [HideInInspector]
    public bool backToLevelSelect;

    static OneSignal.NotificationOpened kx;

    /// <summary>
    /// The order matters. The singleton must exist before CheckForDonutLevelsCombine and
    /// SetFilePaths read instance.player. Player data must be loaded before the merge, and the key
    /// must be built before any decryption.
    /// </summary>
    void Awake() {
        // Keeps the device screen from dimming or locking while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Destroy takes effect at the end of the frame, so on a duplicate the rest of Awake still
        // runs.
        MakeSingleton();
        selectedMode = EnumHelpers.GameplayModes.DonutMode_1;
        player = Player.Load();
        playerExtra = PlayerExtra.Load();

        // The timestamp is written only on the first launch. Later launches find the key and leave
        // it unchanged.
        if (!(PlayerPrefs.HasKey("UserExists")))
            PlayerPrefs.SetString("UserExists", DateTime.Now.ToString());
        // The event name carries the running build's version string.
        Analytics.CustomEvent(string.Format("Build : {0}", Application.version));


        shopLogs = ShopLog.Load();
        GetCookieLevelStatus();
        // Must run before LoadAllLevels, because every Load* call that decrypts uses encryptionKey.
        SetLevelString();
        allStory = LoadStory();
        CheckForDonutLevelsCombine();
        LoadAllLevels();
    }

    /// <summary>
    /// Forces the donut 1, bonza and cookie languages to Fa so that SetFilePaths points those paths
    /// at the "-fa" files. It fills the caches and then restores the player's choices.
    /// DonutMode2Lang is not forced, because the donut 2 lists are not loaded here.
    /// </summary>
    public void LoadAllLevels() {
        var donutMode1Lang = player.DonutMode1Lang;
        var bonzaModeLang = player.BonzaModeLang;
        var cookieModeLang = player.CookieModeLang;

        player.DonutMode1Lang = EnumHelpers.Lang.Fa;
        player.BonzaModeLang = EnumHelpers.Lang.Fa;
        player.CookieModeLang = EnumHelpers.Lang.Fa;

        SetFilePaths();

        allFaPatterns = LoadPatterns(EnumHelpers.GameplayModes.DonutMode_1);
        allDonut1FaLevels = LoadDonutLevels(EnumHelpers.GameplayModes.DonutMode_1);
        allBonzaFaLevels = LoadBonzaLevels();
        allCookieFaLevels = LoadCookieLevels();

        player.DonutMode1Lang = donutMode1Lang;
        player.BonzaModeLang = bonzaModeLang;
        player.CookieModeLang = cookieModeLang;
        // Calling SetFilePaths again returns the paths to the player's own languages for later
        // LoadPatterns or LoadDonutLevels calls.
        SetFilePaths();
    }

    /// <summary>
    /// Each byte array is decoded as UTF-16 (Encoding.Unicode), and the decoded strings are joined
    /// in list order to form the key.
    /// </summary>
    private void SetLevelString() {
        var tempKey = string.Empty;
        levelStrings = JsonConvert.DeserializeObject<List<byte[]>>(levelStringText.text);
        foreach (var ls in levelStrings) {
            tempKey += Encoding.Unicode.GetString(ls);
        }
        encryptionKey = tempKey;
    }

    /// <summary>
    /// Moves Persian donut 2 progress onto the end of donut 1 progress. For example, with 400 donut
    /// 1 entries and 50 donut 2 entries, 50 &gt; 30, so the 30 entries past index 370 are removed
    /// and the 50 are appended, giving 420. With only 20 donut 2 entries, donut 1 is left at 400.
    /// In both cases donut 2 is cleared and saved.
    /// </summary>
    private void CheckForDonutLevelsCombine() {
        var isCombined = PlayerPrefs.GetString("isDonutLevelsCombined", string.Empty);

        if (player.DonutMode1FaCompletedLevels.Count >= 370
            && player.DonutMode2FaCompletedLevels.Count > 0 && string.IsNullOrEmpty(isCombined)) {

            if (player.DonutMode2FaCompletedLevels.Count > player.DonutMode1FaCompletedLevels.Count - 370) {
                instance.player.DonutMode1FaCompletedLevels.RemoveRange(370, player.DonutMode1FaCompletedLevels.Count - 370);
                instance.player.DonutMode1FaCompletedLevels.AddRange(instance.player.DonutMode2FaCompletedLevels);
            }
            instance.player.DonutMode2FaCompletedLevels.Clear();
            instance.player.Save();
        }

        // The flag is set whether or not a merge happened, so the check only takes effect on the
        // first launch that reaches it.
        PlayerPrefs.SetString("isDonutLevelsCombined", "done");
    }

    public void Start() {
        InitOneSignal();
        InitTapligh();
    }

    /// <summary>
    /// The first GameManager is kept across scene loads. Any later copy destroys its own
    /// GameObject.
    /// </summary>
    private void MakeSingleton() {
        if (instance != null)
            Destroy(gameObject);
        else {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    private void SetTestParameteres() {
        PlayerPrefs.SetString("tutorialstate", string.Empty);
    }

    /// <summary>
    /// Starts the ad SDK with its token.
    /// </summary>
    private void InitTapligh() {
        TaplighInterface.Instance.InitializeTapligh("YOUR_TAPLIGH_TOKEN");
    }

    /// <summary>
    /// Registers an empty notification-opened handler. With inFocusDisplayType set to Notification,
    /// pushes that arrive while the app is open show as regular system notifications.
    /// </summary>
    private void InitOneSignal() {
        OneSignal.StartInit(oneSignalAppId)
          .HandleNotificationOpened(HandleNotificationOpened)
          .EndInit();

        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    static void HandleNotificationOpened(OSNotificationOpenedResult result) {
    }

    /// <summary>
    /// Rewrites suffixes from the current languages. For example, with DonutMode1Lang set to En,
    /// "Levels/donut1-levels-fa" becomes "Levels/donut1-levels-en". Setting it back to Fa reverses
    /// this. Replacing a suffix that is absent leaves the path unchanged, so repeated calls are
    /// harmless. It reads instance.player, so instance must already be set.
    /// </summary>
    private void SetFilePaths() {
        if (instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa) {
            patterns1JsonPath = patterns1JsonPath.Replace("-en", "-fa");
            donut1LevelsJsonPath = donut1LevelsJsonPath.Replace("-en", "-fa");
        }
        else {
            patterns1JsonPath = patterns1JsonPath.Replace("-fa", "-en");
            donut1LevelsJsonPath = donut1LevelsJsonPath.Replace("-fa", "-en");
        }

        if (instance.player.DonutMode2Lang == EnumHelpers.Lang.Fa) {
            patterns2JsonPath = patterns2JsonPath.Replace("-en", "-fa");
            donut2LevelsJsonPath = donut2LevelsJsonPath.Replace("-en", "-fa");
        }
        else {
            patterns2JsonPath = patterns2JsonPath.Replace("-fa", "-en");
            donut2LevelsJsonPath = donut2LevelsJsonPath.Replace("-fa", "-en");
        }

        if (instance.player.BonzaModeLang == EnumHelpers.Lang.Fa) {
            bonzaLevelsJsonPath = bonzaLevelsJsonPath.Replace("-en", "-fa");
        }
        else {
            bonzaLevelsJsonPath = bonzaLevelsJsonPath.Replace("-fa", "-en");
        }

        if (instance.player.CookieModeLang == EnumHelpers.Lang.Fa) {
            cookieLevelsJsonPath = cookieLevelsJsonPath.Replace("-en", "-fa");
        }
        else {
            cookieLevelsJsonPath = cookieLevelsJsonPath.Replace("-fa", "-en");
        }
    }

    /// <summary>
    /// Refreshes the UI of whichever of these four scenes is active. In any other scene nothing
    /// happens.
    /// </summary>
    public void SetUiElements() {
        if (SceneManager.GetActiveScene().name == "MainMenu") {
            MainMenuScript.instance.SetUiElements();
        }
        else if (SceneManager.GetActiveScene().name == "Gameplay") {
            GeneralGameplayScripts.instance.SetUiElements();
        }
        else if (SceneManager.GetActiveScene().name == "OnlineGameplay") {
            OnlineGameplayScripts.instance.SetUiElements();
        }
        else if (SceneManager.GetActiveScene().name == "CookieMode") {
            CookieGameplayScripts.instance.SetUiElements();
        }
    }

    /// <summary>
    /// Only the two donut modes choose a file. The text is decrypted with encryptionKey and then parsed.
    /// </summary>
    public List<Pattern> LoadPatterns(EnumHelpers.GameplayModes mode) {
        TextAsset jsonString = new TextAsset();
        if (mode == EnumHelpers.GameplayModes.DonutMode_1) {
            jsonString = Resources.Load<TextAsset>(patterns1JsonPath);
        }
        else if (mode == EnumHelpers.GameplayModes.DonutMode_2) {
            jsonString = Resources.Load<TextAsset>(patterns2JsonPath);
        }
        string decrypted = EncryptionHelpers.DecryptWithTripleDes(jsonString.text, encryptionKey);
        return JsonConvert.DeserializeObject<List<Pattern>>(decrypted);
    }

    /// <summary>
    /// Decrypts and parses the chosen donut file, then records the list size in LevelSelectManager.
    /// The count is stored for whichever language was loaded, so a later English load replaces the
    /// count from the Persian load.
    /// </summary>
    public List<GeneralLevel> LoadDonutLevels(EnumHelpers.GameplayModes mode) {
        TextAsset jsonString = new TextAsset();

        if (mode == EnumHelpers.GameplayModes.DonutMode_1)
            jsonString = Resources.Load<TextAsset>(donut1LevelsJsonPath);
        else if (mode == EnumHelpers.GameplayModes.DonutMode_2)
            jsonString = Resources.Load<TextAsset>(donut2LevelsJsonPath);

        string decrypted = EncryptionHelpers.DecryptWithTripleDes(jsonString.text, encryptionKey);
        var levels = JsonConvert.DeserializeObject<List<GeneralLevel>>(decrypted);

        // Every mode other than DonutMode_1 writes donut2FaLevelcount.
        if (mode == EnumHelpers.GameplayModes.DonutMode_1)
            LevelSelectManager.donut1FaLevelcount = levels.Count;
        else
            LevelSelectManager.donut2FaLevelcount = levels.Count;

        return levels;
    }

    /// <summary>
    /// Reads the current bonza path, decrypts with encryptionKey, and stores the level count for
    /// level select.
    /// </summary>
    public List<GeneralLevel> LoadBonzaLevels() {
        TextAsset jsonString = Resources.Load<TextAsset>(bonzaLevelsJsonPath);
        string decrypted = EncryptionHelpers.DecryptWithTripleDes(jsonString.text, encryptionKey);
        var levels = JsonConvert.DeserializeObject<List<GeneralLevel>>(decrypted);
        LevelSelectManager.bonzaFaLevelcount = levels.Count;
        return levels;
    }

    /// <summary>
    /// Works like LoadBonzaLevels, but for the cookie file, and records cookieFaLevelcount.
    /// </summary>
    public List<Assets.Scripts.Level_Scripts.CookieLevel> LoadCookieLevels() {
        TextAsset jsonString = Resources.Load<TextAsset>(cookieLevelsJsonPath);
        string decrypted = EncryptionHelpers.DecryptWithTripleDes(jsonString.text, encryptionKey);
        var levels = JsonConvert.DeserializeObject<List<Assets.Scripts.Level_Scripts.CookieLevel>>(decrypted);
        LevelSelectManager.cookieFaLevelcount = levels.Count;
        return levels;
    }

    /// <summary>
    /// The jelly, story and online files are parsed directly, without decryption.
    /// </summary>
    public List<JellyLevel> LoadJellyLevels() {
        TextAsset jsonString = Resources.Load<TextAsset>(jellyLevelsJsonPath);
        var levels = JsonConvert.DeserializeObject<List<JellyLevel>>(jsonString.text);
        LevelSelectManager.jellyFaLevelcount = levels.Count;
        return levels;
    }

    public List<StoryNode> LoadStory() {
        TextAsset jsonString = Resources.Load<TextAsset>(storyJsonPath);
        return JsonConvert.DeserializeObject<List<StoryNode>>(jsonString.text);
    }

    public List<Assets.Scripts.Level_Scripts.CookieLevel> LoadOnlineLevels() {
        TextAsset jsonString = Resources.Load<TextAsset>(onlineLevelsJsonPath);
        return JsonConvert.DeserializeObject<List<Assets.Scripts.Level_Scripts.CookieLevel>>(jsonString.text);
    }

    /// <summary>
    /// Flips the given mode's language between Fa and En, re-points the file paths and saves. Lists
    /// already loaded stay as they are, and selectedLang is not touched here.
    /// </summary>
    public void ChangeLanguage(EnumHelpers.GameplayModes gameMode) {
        switch (gameMode) {
            case EnumHelpers.GameplayModes.DonutMode_1:
                instance.player.DonutMode1Lang = instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa ? EnumHelpers.Lang.En : EnumHelpers.Lang.Fa;
                break;
            case EnumHelpers.GameplayModes.DonutMode_2:
                instance.player.DonutMode2Lang = instance.player.DonutMode2Lang == EnumHelpers.Lang.Fa ? EnumHelpers.Lang.En : EnumHelpers.Lang.Fa;
                break;
            case EnumHelpers.GameplayModes.BonzaMode:
                instance.player.BonzaModeLang = instance.player.BonzaModeLang == EnumHelpers.Lang.Fa ? EnumHelpers.Lang.En : EnumHelpers.Lang.Fa;
                break;
            case EnumHelpers.GameplayModes.CookieMode:
                instance.player.CookieModeLang = instance.player.CookieModeLang == EnumHelpers.Lang.Fa ? EnumHelpers.Lang.En : EnumHelpers.Lang.Fa;
                break;
            default:
                break;
        }

        SetFilePaths();
        player.Save();
    }

    /// <summary>
    /// Returns false when the mode is open. Donut 1 and cookie are always open in Persian. Their
    /// English versions need more than 30 completed Persian levels or a bought unlock, so 30 still
    /// locks and 31 opens. Any mode not listed here counts as locked.
    /// </summary>
    public bool isModeLocked(EnumHelpers.GameplayModes gameMode) {
        var minimumNumberOfLevelComletedToUnlock = 30;

        if (gameMode == EnumHelpers.GameplayModes.DonutMode_1) {
            if (instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa) {
                return false;
            }
            if (instance.player.DonutMode1FaCompletedLevels.Count > minimumNumberOfLevelComletedToUnlock || player.isDonut1_En_Unlocked) {
                return false;
            }
        }
        else if (gameMode == EnumHelpers.GameplayModes.DonutMode_2) {
            if (instance.player.DonutMode2Lang == EnumHelpers.Lang.Fa) {
                // Persian donut 2 opens only when the donut 1 Persian completed count exactly
                // matches donut1FaLevelcount, which is whatever list size LoadDonutLevels stored
                // last, or after a purchase.
                if (instance.player.DonutMode1FaCompletedLevels.Count == LevelSelectManager.donut1FaLevelcount || player.isDonut2_Fa_Unlocked) {
                    return false;
                }
            }
            else {
                // English donut 2 is judged by the number of Persian donut 2 levels completed.
                if (instance.player.DonutMode2FaCompletedLevels.Count > minimumNumberOfLevelComletedToUnlock || player.isDonut2_En_Unlocked) {
                    return false;
                }
            }
        }
        else if (gameMode == EnumHelpers.GameplayModes.BonzaMode) {
            if (instance.player.BonzaModeLang == EnumHelpers.Lang.Fa) {
                // Persian bonza opens at 300 or more donut 1 Persian levels, after a purchase, or
                // once any Persian bonza level is completed.
                if (instance.player.DonutMode1FaCompletedLevels.Count >= 300 || player.isBonza_Fa_Unlocked || player.BonzaModeFaCompletedLevels.Count > 0) {
                    return false;
                }
            }
            else {
                if (instance.player.BonzaModeFaCompletedLevels.Count > minimumNumberOfLevelComletedToUnlock || player.isBonza_En_Unlocked) {
                    return false;
                }
            }
        }
        else if (gameMode == EnumHelpers.GameplayModes.CookieMode) {
            if (instance.player.CookieModeLang == EnumHelpers.Lang.Fa) {
                return false;
            }
            if (instance.player.CookieModeFaCompletedLevels.Count > minimumNumberOfLevelComletedToUnlock || player.isCookie_En_Unlocked) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// When coins run short, it closes the not-enough panel, opens the mini shop and changes
    /// nothing. Otherwise it sets the unlock flag for the mode and language, subtracts the cost,
    /// saves and refreshes the UI. A balance equal to the cost is accepted and leaves zero.
    /// </summary>
    public void UnlockModeWithCoin(EnumHelpers.GameplayModes gameModeToUnlock, EnumHelpers.Lang languageToUnlock, int coinNeededToUnlock) {
        if (instance.player.CoinCount < coinNeededToUnlock) {
            MainMenuScript.instance.CloseNotEnoughStarsPanel();
            QuickShopScript.instance.ShowMiniShopPopup();
            return;
        }

        instance.PlayTapClip();

        if (gameModeToUnlock == EnumHelpers.GameplayModes.DonutMode_1) {
            if (languageToUnlock == EnumHelpers.Lang.Fa)
                player.isDonut1_Fa_Unlocked = true;
            else
                player.isDonut1_En_Unlocked = true;
        }
        else if (gameModeToUnlock == EnumHelpers.GameplayModes.DonutMode_2) {
            if (languageToUnlock == EnumHelpers.Lang.Fa)
                player.isDonut2_Fa_Unlocked = true;
            else
                player.isDonut2_En_Unlocked = true;
        }
        else if (gameModeToUnlock == EnumHelpers.GameplayModes.BonzaMode) {
            if (languageToUnlock == EnumHelpers.Lang.Fa)
                player.isBonza_Fa_Unlocked = true;
            else
                player.isBonza_En_Unlocked = true;
        }
        else if (gameModeToUnlock == EnumHelpers.GameplayModes.CookieMode) {
            if (languageToUnlock == EnumHelpers.Lang.Fa)
                player.isCookie_Fa_Unlocked = true;
            else
                player.isCookie_En_Unlocked = true;
        }

        instance.player.CoinCount -= coinNeededToUnlock;
        instance.player.Save();
        instance.SetUiElements();
    }

    /// <summary>
    /// There is no balance check here. Callers must make sure the player can afford the cost before
    /// calling.
    /// </summary>
    public void DeductCoins(int cost) {
        player.CoinCount -= cost;
        player.Save();
        SetUiElements();
    }

    public void PlayTapClip() {
        PlaySound(tapClip);
    }

    public void PlayLevelFinishClip() {
        PlaySound(levelFinishClip);
    }

    public void PlayGetCoinClip() {
        PlaySound(getCoinClip);
    }

    public void PlayFailClip() {
        PlaySound(failClip);
    }

    public void PlayWheelWinClip() {
        PlaySound(wheelWin);
    }

    public void PlayWheelRotateClip() {
        PlaySound(wheelRotate);
    }

    public void PlayWordFoundClip() {
        PlaySound(wordFoundClip);
    }

    public void PlayCookieRevealWordClip() {
        PlaySound(cookie_revealWord);
    }

    public void PlayCookieChooseCookieClip() {
        PlaySound(cookie_chooseCookie);
    }

    public void PlayCookieShuffleClip() {
        PlaySound(cookie_shuffle);
    }

    public void PlayCookieWrongWordClip() {
        PlaySound(cookie_WrongWord);
    }

    public void PlayCookieDuplicateWordClip() {
        PlaySound(cookie_duplicateWord);
    }

    public void PlayCookieDummyWordFoundClip() {
        PlaySound(cookie_dummyWordFound);
    }

    public void PlayDonutHelpClip() {
        PlaySound(donut_Help);
    }

    public void PlayDonutChooseTileClip() {
        PlaySound(donut_chooseTile);
    }

    public void PlayDonutSwapTilesClip() {
        PlaySound(donut_swipeTiles);
    }

    public void PlaySkipDialogClip() {
        PlaySound(skipDialog);
    }

    /// <summary>
    /// Looks up the AudioSource on this same GameObject on each call. PlayOneShot lets clips
    /// overlap instead of cutting each other off.
    /// </summary>
    public void PlaySound(AudioClip clip) {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }

    /// <summary>
    /// Loads both status dictionaries. A missing or empty stored string gives an empty dictionary.
    /// Awake calls this, so SaveCookieLevelStatus always finds both dictionaries set.
    /// </summary>
    public void GetCookieLevelStatus() {
        var cookieStatusString = ObscuredPrefs.GetString("cookieFaLevelStatus");
        if (!string.IsNullOrEmpty(cookieStatusString))
            cookieFaLevelStatus = JsonConvert.DeserializeObject<Dictionary<int, bool>>(cookieStatusString);
        else
            cookieFaLevelStatus = new Dictionary<int, bool>();

        cookieStatusString = ObscuredPrefs.GetString("cookieEnLevelStatus");
        if (!string.IsNullOrEmpty(cookieStatusString))
            cookieEnLevelStatus = JsonConvert.DeserializeObject<Dictionary<int, bool>>(cookieStatusString);
        else
            cookieEnLevelStatus = new Dictionary<int, bool>();
    }

    /// <summary>
    /// FaEn picks the dictionary and replaces "Fa" in the storage key, so "En" stores the English
    /// dictionary under "cookieEnLevelStatus".
    /// </summary>
    public void SaveCookieLevelStatus(int levelNumber, bool status, string FaEn) {
        // Any FaEn other than "En" selects the Persian dictionary. The level entry is overwritten
        // or added, and then the whole dictionary is written back.
        var levelStatus = FaEn == "En" ? cookieEnLevelStatus : cookieFaLevelStatus;
        if (levelStatus.Keys.Contains(levelNumber))
            levelStatus[levelNumber] = status;
        else
            levelStatus.Add(levelNumber, status);

        var jsonString = JsonConvert.SerializeObject(levelStatus);
        var obsKey = ("cookieFaLevelStatus").Replace("Fa", FaEn);
        ObscuredPrefs.SetString(obsKey, jsonString);
    }

    /// <summary>
    /// Returns true when the completed count for the selected mode and language equals levelNumber.
    /// For example, with 12 Persian donut 1 levels completed, IsLastLevel(12) is true. Any other
    /// mode returns false.
    /// </summary>
    public bool IsLastLevel(int levelNumber) {
        if (selectedMode == EnumHelpers.GameplayModes.DonutMode_1) {
            if (selectedLang == EnumHelpers.Lang.Fa) {
                if (player.DonutMode1FaCompletedLevels.Count == levelNumber)
                    return true;
            }
            else {
                if (player.DonutMode1EnCompletedLevels.Count == levelNumber)
                    return true;
            }
        }
        else if (selectedMode == EnumHelpers.GameplayModes.DonutMode_2) {
            if (selectedLang == EnumHelpers.Lang.Fa) {
                if (player.DonutMode2FaCompletedLevels.Count == levelNumber)
                    return true;
            }
            else {
                if (player.DonutMode2EnCompletedLevels.Count == levelNumber)
                    return true;
            }
        }
        else if (selectedMode == EnumHelpers.GameplayModes.BonzaMode) {
            if (selectedLang == EnumHelpers.Lang.Fa) {
                if (player.BonzaModeFaCompletedLevels.Count == levelNumber)
                    return true;
            }
            else {
                if (player.BonzaModeEnCompletedLevels.Count == levelNumber)
                    return true;
            }
        }
        else if (selectedMode == EnumHelpers.GameplayModes.CookieMode) {
            if (selectedLang == EnumHelpers.Lang.Fa) {
                if (player.CookieModeFaCompletedLevels.Count == levelNumber)
                    return true;
            }
            else {
                if (player.CookieModeEnCompletedLevels.Count == levelNumber)
                    return true;
            }
        }

        return false;
    }

}
