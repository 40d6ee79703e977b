/*
 * Shows a sign-up form that checks the username length every frame and sends username, password
 * and app version as JSON in a POST to a registration endpoint. Both buttons are disabled while
 * the request is pending and re-enabled when the callback runs. The callback branches on the
 * server's message: on success it stores the credentials and returned token on the player, saves,
 * hides the form and refreshes the leaderboard; a duplicate name or any other failure shows a
 * pulsing warning.
 */
using System.Collections.Generic;
using BestHTTP;
using DG.Tweening;
using GameAnalyticsSDK;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SignupPopup : MonoBehaviour
{
    public Text usernameText;
    public Text passwordText;

    public Text warningText;

    public Button acceptButton;
    public Button rejectButton;

    /// <summary>
    /// Over 15 characters shows the length warning and blocks accept; the second check clears only
    /// that specific warning, so duplicate or error messages are not hidden by it.
    /// </summary>
    public void Update()
    {
        if (usernameText.text.Length > 15)
        {
            warningText.text = "نام کاربری نمی تواند بیش از 15 کاراکتر باشد".faConvert();
            warningText.gameObject.SetActive(true);
            usernameText.text.Remove(usernameText.text.Length - 1);
            acceptButton.interactable = false;
        }
        if (warningText.text == "نام کاربری نمی تواند بیش از 15 کاراکتر باشد".faConvert() && usernameText.text.Length <= 15)
        {
            warningText.gameObject.SetActive(false);
            acceptButton.interactable = true;
        }
    }

    public void RegisterUser()
    {
        acceptButton.interactable = false;
        rejectButton.interactable = false;

        var request = new HTTPRequest(new System.Uri("https://games.example/Baklava/api/Account/Register"), HTTPMethods.Post, OnRequestFinished);
        request.AddHeader("Content-Type", "application/json");
        var model = new ServerUser(usernameText.text, passwordText.text, Application.version);
        // The converter formats any DateTime properties of the model with the given pattern.
        request.RawData = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(model, new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" }));
        request.Send();
    }

    private void OnRequestFinished(HTTPRequest originalrequest, HTTPResponse response)
    {
        try
        {
            // Buttons are re-enabled first, so every outcome below leaves the form usable again.
            acceptButton.interactable = true;
            rejectButton.interactable = true;

            // A null response or empty body is treated as an error, as is any exception while
            // parsing or handling success.
            if (response != null && !string.IsNullOrEmpty(response.DataAsText))
            {
                var result = JsonConvert.DeserializeObject<ServerResponseRegister>(response.DataAsText);
                if (result.Message == EnumHelpers.MessageType.Successful.ToString())
                {
                    GameManager.instance.player.UserName = usernameText.text;
                    GameManager.instance.player.Password = passwordText.text;
                    // The token returned by the server is stored as the player's UserId.
                    GameManager.instance.player.UserId = result.UserToken;
                    GameManager.instance.player.Save();
                    Analytics.CustomEvent("UserRegistered");

                    warningText.gameObject.SetActive(false);

                    this.gameObject.SetActive(false);
                    LeaderboardScript.instance.PopulateLeaderboard();
                    AndroidDialogAndToastBinding.instance.toastShort("ثبت نام با موفقیت انجام شد");

                }
                else if (result.Message == EnumHelpers.MessageType.DuplicateUserName.ToString())
                {

                    warningText.text = "نام کاربری تکراری است، لطفا نام کاربری دیگری وارد نمایید".faConvert();
                    warningText.gameObject.SetActive(true);
                    // Pulses the warning to 1.2x and back to 1x, 0.2 seconds each way.
                    warningText.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), .2f).OnComplete(() =>
                    {
                        warningText.transform.DOScale(new Vector3(1f, 1f, 1f), .2f);
                    });

                }
                else
                {
                    ThrowError();
                }
            }
            else
            {
                ThrowError();
            }
        }
        catch (System.Exception)
        {
            ThrowError();
        }
    }

    /// <summary>
    /// Shows the generic failure message with the same pulse used for duplicate names.
    /// </summary>
    void ThrowError()
    {
        warningText.text = "خطایی رخ داده، نام کاربری و رمز عبور را چک کرده و دوباره تلاش نمایید".faConvert();
        warningText.gameObject.SetActive(true);
        warningText.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), .2f).OnComplete(() =>
        {
            warningText.transform.DOScale(new Vector3(1f, 1f, 1f), .2f);
        });
    }

    /// <summary>
    /// Closing the form returns the main menu to the Home tab.
    /// </summary>
    public void RejectSignup()
    {
        this.gameObject.SetActive(false);
        MainMenuScript.instance.GoToTab(MainMenuScript.instance.homeTabPosition, MainMenuScript.Tab.Home);
    }
}
