/*
 * Keeps a shared panel shown when all levels are finished. The first instance to wake becomes the
 * shared instance. Showing the panel also turns off the video button for the active mode, Cookie
 * or general.
 */
using BestHTTP;
using DG.Tweening;
using GameAnalyticsSDK;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupManager : MonoBehaviour
{
    public static PopupManager instance;

    public GameObject allLevelsFinishedPanel;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowAllLevelsFinishedPanel()
    {
        allLevelsFinishedPanel.SetActive(true);
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            SharedCookieScripts.instance.EnableVideoButton(false);
        }
        else
        {
            GeneralGameplayScripts.instance.EnableVideoButton(false);
        }
    }
    public void CloseAllLevelsFinishedPanel()
    {
        allLevelsFinishedPanel.SetActive(false);
    }
}
