/*
 * Opens the quick-shop popup and wires its second item's buy button to either the current offer
 * from OfferScript or the "1550_coins_qs" pack. A purchase sets the shop type, logs an analytics
 * event, hands the pack id to ShopScript and closes both panels.
 */
using Newtonsoft.Json.Utilities;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class QuickShopScript : MonoBehaviour
{
    public static QuickShopScript instance;
    public GameObject quickShopFirstTimePanel;
    public GameObject quickShopNormalPanel;
    public Image normalItem_2Image;
    public Button normalItem_2BuyButton;

    public System.Collections.Generic.List<Sprite> offSprites;
    public Sprite normalItem_2Sprite;

    public void Awake()
    {
        // Only the first instance registers; a later one leaves the static reference unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowMiniShopPopup()
    {
        Analytics.CustomEvent("NormalQuickShopViewed");
        quickShopNormalPanel.SetActive(true);
        OfferScript.GetCurrentOffer();
        // The popup can be opened many times, so old listeners are removed first; otherwise each
        // opening would add one more purchase call to the same button.
        normalItem_2BuyButton.onClick.RemoveAllListeners();
    
        if (!string.IsNullOrEmpty(OfferScript.currentOffer))
        {
            // The offer's position in OffersDictionary picks the sprite, so offSprites must follow
            // the same order and have an entry for every offer.
            var index = OfferScript.OffersDictionary.IndexOf(o => o.Key == OfferScript.currentOffer);
            normalItem_2Image.sprite = offSprites[index];
            normalItem_2Image.transform.localScale = new Vector3(64, 64, 64);
            normalItem_2BuyButton.onClick.AddListener(() => MiniShopBuy(OfferScript.currentOffer));
        }
        else
        {
            normalItem_2Image.sprite = normalItem_2Sprite;
            normalItem_2Image.transform.localScale = new Vector3(50, 50, 50);
            normalItem_2BuyButton.onClick.AddListener(() => MiniShopBuy("1550_coins_qs"));
        }
    }

    public void MiniShopBuy(string packId)
    {
        GameManager.instance.shopType = EnumHelpers.ShopTypes.CallToActionShop;
        if (packId == "1000_coins_qs")
        {
            Analytics.CustomEvent("FirstTimeQuickShopPurchaseButtonClicked");
        }
        else
        {
            Analytics.CustomEvent("NormalQuickShopPurchaseButtonClicked");
        }
        ShopScript.instance.BuyMiniShopItem(packId);
        CloseMinishop();
    }

    public void CloseMinishop()
    {
        quickShopFirstTimePanel.SetActive(false);
        quickShopNormalPanel.SetActive(false);
    }
}
