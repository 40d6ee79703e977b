using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The offer of the day: each offer pack of CurrencyScript runs on its weekday and shows as a figure in the shop.
/// </summary>
public class OfferScript : MonoBehaviour
{
    public static OfferScript instance;

    // Today's offer pack id, or empty on a day without one.
    public static string currentOffer = string.Empty;

    // In the order of QuickShopScript.offSprites.
    public static Dictionary<string, DayOfWeek> OffersDictionary = new Dictionary<string, DayOfWeek>
    {
        { "1000_coins_off_30", DayOfWeek.Saturday },
        { "2000_coins_off_35", DayOfWeek.Sunday },
        { "3000_coins_off_40", DayOfWeek.Monday },
        { "5000_coins_off_45", DayOfWeek.Tuesday },
        { "20000_coins_off_60", DayOfWeek.Wednesday }
    };

    public Button offerFigure;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public static void GetCurrentOffer()
    {
        currentOffer = OffersDictionary.FirstOrDefault(o => o.Value == UnbiasedTime.Instance.Now().DayOfWeek).Key ?? string.Empty;
    }

    public void ShowOfferFigure()
    {
        if (string.IsNullOrEmpty(currentOffer))
            return;
        offerFigure.image.sprite = QuickShopScript.instance.offSprites[OffersDictionary.IndexOf(o => o.Key == currentOffer)];
        offerFigure.onClick.RemoveAllListeners();
        offerFigure.onClick.AddListener(() => ShopScript.instance.BuyOfferItem(currentOffer));
        offerFigure.gameObject.SetActive(true);
    }
}
