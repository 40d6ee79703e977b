/*
 * Runs in-app coin purchases through the Soomla store and credits them. Every Buy method forwards
 * an item id to StoreInventory.BuyItem. ValidatePurchase stores the pack and a ShopLog in fields,
 * then either posts the log to a verification server, with the reply handled in OnRequestFinished,
 * or credits the coins and sends analytics at once. Because currentPack and shopLog are shared
 * with the request callback, the callback credits whichever pack was stored last.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Soomla.Store;
using UnityEngine;
using BestHTTP;
using System;
using System.Globalization;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using Newtonsoft.Json.Converters;

public class ShopScript : MonoBehaviour
{
    public static ShopScript instance;

    public VirtualCurrencyPack currentPack;

    public static ShopEventHandler shopEventHandler;

    private ShopLog shopLog;

    public void Start()
    {
        MakeSingleton();
    }

    /// <summary>
    /// The first instance survives scene loads and is the one that creates the ShopEventHandler and
    /// initializes Soomla; any later copy destroys its own GameObject.
    /// </summary>
    private void MakeSingleton()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            shopEventHandler = new ShopEventHandler();
            SoomlaStore.Initialize(new CurrencyScript());
        }
    }

    // Buy an item using its Id
    public void BuyShopItem(string itemId)
    {
        purchaseItem(itemId);
    }

    public void BuyMiniShopItem(string packId)
    {
        purchaseItem(packId);
    }

    public void BuyCallToActionItem()
    {
        purchaseItem("1000_coins_cta");
    }

    public void BuyOfferItem(string packId)
    {
        purchaseItem(packId);
    }

    private void purchaseItem(string packId)
    {
        StoreInventory.BuyItem(packId);
    }

    /// <summary>
    /// A purchase counts as verified only when the response body contains "Successful"; a null
    /// response or any other body shows the apology popup and credits nothing.
    /// </summary>
    private void OnRequestFinished(HTTPRequest originalrequest, HTTPResponse response)
    {
        if (response != null && response.DataAsText != null && response.DataAsText.Contains("Successful"))
        {
            // In the main menu coins arrive through the coin box coroutine; elsewhere they are
            // added straight to the player's count, the UI is refreshed and the player is saved.
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                StartCoroutine(CoinBoxScript.instance.IncrementCoins(currentPack.CurrencyAmount, 0.5f));
            }
            else
            {
                GameManager.instance.PlayGetCoinClip();
                GameManager.instance.player.CoinCount += currentPack.CurrencyAmount;
                GameManager.instance.SetUiElements();
                GameManager.instance.player.Save();
            }

            GameManager.instance.shopLogs.Add(shopLog);
            ShopLog.Save();
        }
        else
        {
            SorryPopup.instance.ShowPopup("امکان برقراری ارتباط با سرور بازی وجود \nندارد، اتصال اینترنت خود را بررسی کنید \nیا چند دقیقه دیگر تلاش نمایید");
        }

        // The loading panel is hidden whether or not verification succeeded.
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            MainMenuScript.instance.loadingPanel.SetActive(false);
        }
    }

    public void ValidatePurchase(string purchaseToken, VirtualCurrencyPack pack)
    {
        currentPack = pack;

        shopLog = new ShopLog
        {
            UserId = GameManager.instance.player.UserId,
            Version = float.Parse(Application.version, CultureInfo.InvariantCulture),
            PackageId = pack.Description,
            PurchaseDate = DateTime.Now,
            PurchaseToken = purchaseToken
        };

        // With verification on, coins are credited only after the server reply; without it they
        // are credited at once and no request is made.
        if (GameManager.instance.isBazaarVerificationNeeded)
        {
            var request = new HTTPRequest(new Uri("https://games.example/Baklava/api/Shop/PurchaseCoin"), HTTPMethods.Post, OnRequestFinished);
            request.AddHeader("Content-Type", "application/json");
            // The log is sent as UTF-8 JSON with PurchaseDate written as yyyy-MM-dd HH:mm:ss
            // rather than the serializer's default date form.
            request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(shopLog, new JsonConverter[]  { new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" } }));
            request.Send();
        }
        else
        {
            GameManager.instance.shopLogs.Add(shopLog);
            // The LastPurchase key separates a first purchase from later ones. The first reports
            // days since the UserExists time; later ones report days since the previous purchase
            // and then restamp the key. Days are fractional, so 36 hours gives 1.5.
            if (!PlayerPrefs.HasKey("LastPurchase"))
            {
                PlayerPrefs.SetString("LastPurchase",DateTime.Now.ToString());
                Analytics.CustomEvent("FirstRunTillFirstPurchase",new Dictionary<string, object>
                {
                    // A date written under another region's format reads as 0 days rather than failing the purchase.
                    {"Days",DateTime.TryParse(PlayerPrefs.GetString("UserExists"), out var firstRun) ? (DateTime.Now - firstRun).TotalDays : 0}
                });
            }
            else
            {
                Analytics.CustomEvent("TimeBetweenPurchases",new Dictionary<string, object>
                {
                    {"Days",DateTime.TryParse(PlayerPrefs.GetString("LastPurchase"), out var lastPurchase) ? (DateTime.Now - lastPurchase).TotalDays : 0}
                });
                PlayerPrefs.SetString("LastPurchase",DateTime.Now.ToString());
            }

            Scene currentScene = SceneManager.GetActiveScene();
            // Outside the main menu the event name is the mode's enum name plus
            // CoinPurchasedInLevel, for example CookieModeCoinPurchasedInLevel, and the level id
            // comes from that mode's gameplay script.
            if (currentScene.name != "MainMenu")
            {
                switch (GameManager.instance.selectedMode)
                {
                    case EnumHelpers.GameplayModes.CookieMode:
                        Analytics.CustomEvent(GameManager.instance.selectedMode+"CoinPurchasedInLevel",new Dictionary<string, object>
                        {
                            {"LevelId",CookieGameplayScripts.instance.levelScript.currentLevel.LevelId}
                        });
                        break;
                    default:
                        Analytics.CustomEvent(GameManager.instance.selectedMode+"CoinPurchasedInLevel",new Dictionary<string, object>
                        {
                            {"LevelId",GeneralGameplayScripts.instance.levelScript.currentLevel.LevelId}
                        });
                        break;
                }
            }
            
            Analytics.Transaction(currentPack.ItemId,currentPack.CurrencyAmount,"USD");

            ShopLog.Save();

            // Both scenes credit through the coin box coroutine; only the main menu also hides the
            // loading panel here.
            if(currentScene.name == "MainMenu")
            {
                StartCoroutine(CoinBoxScript.instance.IncrementCoins(currentPack.CurrencyAmount, 0.5f));
                MainMenuScript.instance.loadingPanel.SetActive(false);

            }
            else
            {
                StartCoroutine(CoinBoxScript.instance.IncrementCoins(currentPack.CurrencyAmount, 0.5f));
            }
        }
    }

    /// <summary>
    /// Runs the same flow with a fixed token and the 500_coins pack, without going through the
    /// store.
    /// </summary>
    public void ValidatePurchase()
    {
        ValidatePurchase("TEST_PURCHASE_TOKEN", (VirtualCurrencyPack)StoreInfo.GetItemByItemId("500_coins"));
    }


    public static void LogSoomla(string message){
       Debug.Log(message);
    }
}
