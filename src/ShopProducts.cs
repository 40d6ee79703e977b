/*
 * Wires six shop buttons to fixed coin-pack ids and sends every tap through one purchase path. The
 * path marks the shop as the main-menu shop and shows the loading panel. It blocks the purchase
 * when there is no connection and verification is required, and otherwise hands the id to
 * ShopScript.BuyShopItem. Any exception on that path shows an apology popup and hides the panel.
 */
using System;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopProducts : MonoBehaviour
{
    public Button Product_1;
    public Button Product_2;
    public Button Product_3;
    public Button Product_4;
    public Button Product_5;
    public Button Product_6;

    void Start()
    {
        Product_1.onClick.AddListener(() =>
        {
            productClicked("500_coins");
        });
        Product_2.onClick.AddListener(() =>
        {
            productClicked("1200_coins");
        });
        Product_3.onClick.AddListener(() =>
        {
            productClicked("4000_coins");
        });
        Product_4.onClick.AddListener(() =>
        {
            productClicked("8500_coins");
        });
        Product_5.onClick.AddListener(() =>
        {
            productClicked("20000_coins");
        });
        Product_6.onClick.AddListener(() =>
        {
            productClicked("35000_coins");
        });
    }

    public static void productClicked(string itemId)
    {
        try
        {
            GameManager.instance.shopType = EnumHelpers.ShopTypes.MainMenuShop;
            MainMenuScript.instance.loadingPanel.SetActive(true);


            // Offline purchases are blocked only when server verification is required; otherwise
            // the store purchase goes ahead without a connection.
            if (!InternetConnection.HasConnection() && GameManager.instance.isBazaarVerificationNeeded)
            {
                SorryPopup.instance.ShowPopup("امکان برقراری ارتباط با سرور بازی وجود \nندارد، اتصال اینترنت خود را بررسی کنید \nیا چند دقیقه دیگر تلاش نمایید");
                MainMenuScript.instance.loadingPanel.SetActive(false);
                return;
            }
            // On this path the loading panel stays on; ShopScript hides it in the MainMenu scene
            // once the purchase is validated or the server answers.
            GameManager.instance.PlayTapClip();
            ShopScript.instance.BuyShopItem(itemId);
        }
        catch (Exception)
        {
            SorryPopup.instance.ShowPopup("اشکالی در انجام خرید پیش آمد  \nلطفا دوباره تلاش نمایید");
            MainMenuScript.instance.loadingPanel.SetActive(false);
        }
    }

}
