/*
 * Runs a rewarded video through the Tapligh SDK that doubles the level-finish prize. loadAd
 * registers load callbacks and requests an ad; OnAdReady sets isAdReady when a token arrives, and
 * OnLoadError clears it. showAd registers result callbacks, plays the ad and locks the popup's
 * buttons. OnAdResult then hides the video button, doubles the prize only on a complete view while
 * isAdReady is set, clears the flag and unlocks the buttons. So a successful loadAd has to come
 * before showAd for the reward to apply.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class TaplighManager : MonoBehaviour
{
    /// <summary>
    /// Set by a successful load and cleared by a load error or by any show result.
    /// </summary>
    [HideInInspector]public bool isAdReady;

    public static TaplighManager instance;

    string taplightAdUnitId = "YOUR_TAPLIGH_AD_UNIT_ID";

    private void Awake()
    {
        // The first instance to wake keeps the slot; later ones stay alive but are not reachable
        // through it.
        if(instance == null)
        {
            instance = this;
        }
    }


    public void loadAd()
    {
        Analytics.CustomEvent("ClickedOnAdButton");
        // Listeners are assigned with =, so each call replaces the previous handler rather than
        // adding another.
        TaplighInterface.Instance.OnLoadReadyListener = OnAdReady;
        TaplighInterface.Instance.OnLoadErrorListener = OnLoadError;
        TaplighInterface.Instance.LoadAd(taplightAdUnitId);
    }

    public void OnAdReady(string unitCode, string token)
    {
        Debug.Log("LOAD SUCCESSFULL. THE TOKEN IS : " + token);
        // A null token leaves the flag as it was.
        if (token != null)
        {
            isAdReady = true;
        }

    }

    public void OnLoadError(string unitCode, LoadErrorStatus error)
    {
        Debug.Log("ON LOAD ERROR : " + error.ToString());
        isAdReady = false;

    }

    public void showAd()
    {
        TaplighInterface.Instance.OnAdListener = OnAdResult; 
        TaplighInterface.Instance.OnRewardReadyListener = onGetRewardFinished;
        TaplighInterface.Instance.ShowAd(taplightAdUnitId);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("VideoShown");
        // The buttons stay disabled until OnAdResult enables them again.
        LevelFinishPopup.instance.EnableButtons(false);
    }

    public void OnAdResult(AdResult result, string token)
    {

        Debug.Log("The token is->" + token);
        DisableVideoButton();
        switch (result)
        {
            case AdResult.BAD_TOKEN_USED:
                Debug.Log("SHOW AD RESULT : BAD TOKEN ");
                break;
            case AdResult.INTERNAL_ERROR:
                Debug.Log("SHOW AD RESULT : INTERNAL ERROR");
                break;
            case AdResult.AD_AVAILABLE:
                Debug.Log("SHOW AD RESULT : AD AVAILABLE");
                break;
            case AdResult.NO_AD_READY:
                Debug.Log("SHOW AD RESULT : NO ADD READY ");
                break;
            case AdResult.NO_INTERNET_ACSSES:
                Debug.Log("SHOW AD RESULT : NO INTERNET ACCESS");
                break;
            case AdResult.AD_VIEWED_COMPLETELY:
                // A complete view pays out only if a load succeeded first; every other result is
                // only logged.
                if (isAdReady == true)
                {
                    Analytics.CustomEvent("AdViewedCompletely");
                    LevelFinishPopup.instance.DoublePrize();              
                }
                break;
            case AdResult.AD_CLICKED:
                Debug.Log("SHOW AD RESULT : AD CLICKED");
                break;
            case AdResult.AD_IMAGE_CLOSED:
                Debug.Log("SHOW AD RESULT : AD IMAGE CLOSED");
                break;
            case AdResult.AD_VIDEO_CLOSED_AFTER_FULL_VIEW:
                Debug.Log("SHOW AD RESULT : AD CLOSED AFTRE FULL VIEW");
                break;
            case AdResult.AD_VIDEO_CLOSED_ON_VIEW:
                Debug.Log("SHOW AD RESULT : AD VIDEO CLOSED ON VIEW");
                break;
        }
        // Reset after every result, so each new reward needs a fresh loadAd.
        isAdReady = false;
        LevelFinishPopup.instance.EnableButtons(true);

    }

    private void DisableVideoButton()
    {
       // The video button lives on a different object depending on the gameplay mode.
       if(GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            SharedCookieScripts.instance.EnableVideoButton(false);      
        }
        else
        {
            GeneralGameplayScripts.instance.EnableVideoButton(false);
        }
    }


    void onGetRewardFinished(string reward)
    {
        Debug.Log("Reward is->" + reward);
    }
}
