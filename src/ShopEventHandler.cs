using Soomla.Store;
using UnityEngine.SceneManagement;

/// <summary>Hands the store's events to the shop.</summary>
public class ShopEventHandler
{
    public ShopEventHandler()
    {
        StoreEvents.OnSoomlaStoreInitialized += () => ShopScript.LogSoomla("Soomla store initialized");
        StoreEvents.OnMarketPurchase += (item, payload, extra) => ShopScript.instance.ValidatePurchase(extra["token"], (VirtualCurrencyPack)item);
        StoreEvents.OnMarketPurchaseCancelled += item =>
        {
            // The main menu's shop opened its loading panel for the purchase.
            if (SceneManager.GetActiveScene().name == "MainMenu")
                MainMenuScript.instance.loadingPanel.SetActive(false);
        };
    }
}
