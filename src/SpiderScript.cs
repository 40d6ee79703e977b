/*
 * Shows a spider carrying a present at most once per cooldown. A claim grants 25 coins, hides the
 * spider, schedules a local reminder and restarts the cooldown. The cooldown is measured from a
 * timestamp stored under LastSpideyTimeNew using UnbiasedTime, so the check in IsSpideyTime and
 * the write in ClaimPrize must use the same key.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpiderScript : MonoBehaviour
{
    public static SpiderScript instance;

    public GameObject spiderPanel;
    public GameObject prize;

    public Transform coinBoxPosition;

    public GameObject present;

    private int hoursToNextSpidey = 24;

    private SpiderScript()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowSpider(bool istutorial = false)
    {
        // Passing true shows the spider even before the cooldown runs out; the button is
        // re-enabled because ClaimPrize disables it.
        if(IsSpideyTime() || istutorial)
        {
            gameObject.SetActive(true);
            present.SetActive(true);
            GetComponent<Button>().interactable = true;
            spiderPanel.SetActive(true);
            gameObject.transform.DOLocalMoveY(158, 2f).SetEase(Ease.OutBounce);
        }
    }

    public bool IsSpideyTime()
    {
        var defaultTime = new DateTime(1990);

        var time = TimeManager.ReadTimestamp("LastSpideyTimeNew", defaultTime);

        if(time.Year == 1990)
        {
            TimeManager.WriteTimestamp("LastSpideyTimeNew", UnbiasedTime.Instance.Now());
            return true;
        }
        else
        {
            // The comparison is strict, so with the 24 hour cooldown exactly 24.0 hours since the
            // stored time is still too early.
            if( (UnbiasedTime.Instance.Now() - time).TotalHours > hoursToNextSpidey)
            {
                return true;
            }
        }

        return false;
    }

    public void HideSpider()
    {
        spiderPanel.SetActive(false);
        // The object is deactivated only in OnComplete, so it stays visible while it bounces out.
        gameObject.transform.DOLocalMoveY(458, 2f).SetEase(Ease.InBounce).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void ClaimPrize()
    {
        // Disabling the button first stops a second tap from claiming again while the spider is
        // leaving.
        GetComponent<Button>().interactable = false;

        GameManager.instance.PlayGetCoinClip();
        present.SetActive(false);
        prize.SetActive(true);
        prize.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), .5f).SetEase(Ease.InCirc).OnComplete(() =>
        {
            prize.SetActive(false);
        });

        HideSpider();

        StartCoroutine(CoinBoxScript.instance.IncrementCoins(25, 0.5f));

        LocalNotif.ScheduleNotif("اسپایدی با هدیه منتظر شماست", "با مراجعه به فروشگاه بازی جایزه خود را دریافت کنید", DateTime.Now.AddHours(hoursToNextSpidey));
        TimeManager.WriteTimestamp("LastSpideyTimeNew", UnbiasedTime.Instance.Now());

    }
}
