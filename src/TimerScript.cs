/*
 * Counts a round down from 120 seconds and shows the time on this object's Text. When the time
 * runs out, it pauses the shared gameplay and opens a finish popup with both scores.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using DeadMosquito.AndroidGoodies;

public class TimerScript : MonoBehaviour
{

    public static TimerScript instance;
    public GameObject finishPopup;
    public Text finishPopupText;

    public float timer = 120;


    public TimerScript()
    {
    }

    public void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    void Update()
    {
        if(!OnlineGameplayScripts.instance.isPause)
        timer -= Time.unscaledDeltaTime;
        if(timer < 0)
        {   
            ShowFinishPopup();
            // Clamping to 0 stops the timer < 0 check from matching on later frames, so the popup
            // opens only once.
            timer = 0;
            OnlineGameplayScripts.instance.isPause = true;
        }
        // The ceiling rounds up, so 0.3 seconds left shows as 1.
        GetComponent<Text>().text = Mathf.CeilToInt(timer).ToString();
    }

    public void ShowFinishPopup()
     {
        LineRendererCookie.instance.EndDrag();
        OnlineGameplayScripts.instance.isPause = true;
        finishPopup.SetActive(true);
        finishPopupText.text = Fa.faConvert($"امتیاز شما  {OnlineGameplayScripts.instance.playerScore}\r\nامتیاز حریف  {OnlineGameplayScripts.instance.opponentScore}");
        // The level logs are sent as JSON only when Telegram is installed.
        if(AGShare.IsTelegramInstalled())
        AGShare.SendTelegramTextMessage(JsonConvert.SerializeObject(OnlineGameplayScripts.instance.levelLogs));
     }
}
