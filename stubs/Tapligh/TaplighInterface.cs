// Stands in for the Tapligh ad SDK: LoadAd answers ready with a token and ShowAd answers AD_VIEWED_COMPLETELY,
// each on the next frame as the SDK answers after the call returns. Each call is logged.
using System;
using UnityEngine;

public enum AdResult { BAD_TOKEN_USED, INTERNAL_ERROR, AD_AVAILABLE, NO_AD_READY, NO_INTERNET_ACSSES, AD_VIEWED_COMPLETELY, AD_CLICKED, AD_IMAGE_CLOSED, AD_VIDEO_CLOSED_AFTER_FULL_VIEW, AD_VIDEO_CLOSED_ON_VIEW }

public enum LoadErrorStatus { NO_INTERNET_ACSSES, NO_AD_READY, INTERNAL_ERROR }

public class TaplighInterface
{
    public static readonly TaplighInterface Instance = new TaplighInterface();

    public Action<string, string> OnLoadReadyListener;
    public Action<string, LoadErrorStatus> OnLoadErrorListener;
    public Action<AdResult, string> OnAdListener;
    public Action<string> OnRewardReadyListener;
    string adToken;

    public void InitializeTapligh(string token)
    {
        Debug.Log("Tapligh: initialised with token " + token);
    }

    public void LoadAd(string unit)
    {
        string token = adToken = Guid.NewGuid().ToString();
        Debug.Log("Tapligh: load ad " + unit + ": ready, token " + token);
        Engine.Post(() => OnLoadReadyListener?.Invoke(unit, token));
    }

    public void ShowAd(string unit)
    {
        Debug.Log("Tapligh: show ad " + unit + ": viewed completely");
        Engine.Post(() => OnAdListener?.Invoke(AdResult.AD_VIEWED_COMPLETELY, adToken));
    }
}
