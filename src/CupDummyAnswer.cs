/*
 * Keeps a saved count of dummy answers and shows it as a "n / 10" label that pulses on each
 * change. At 10 or more the cup turns gold and wobbles until ReleasePrize sends coins to the coin
 * box, passes the count to CoinBoxScript and resets it. It also keeps the last level's dummy
 * answers as a JSON list in ObscuredPrefs. Call GetLastLevelDummyAnswers before
 * SaveLastLevelDummyAnswers, since saving rewrites the stored list with only what is in memory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Linq;
using URandom = UnityEngine.Random;

public class CupDummyAnswer : MonoBehaviour
{
    public static CupDummyAnswer instance = null;

    public Text answerCounterText;

    [HideInInspector]
    public int counter = 0;
    [HideInInspector]
    public bool isShaking = false;

    public List<GameObject> coins;
    public Transform coinBox;
    public GameObject coinContainer;
    public Sprite normalBG;
    public Sprite goldBG;
    public List<string> lastLevelDummyAnswers = new List<string>();
    private Vector3 initialScale;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // The pulse's base, read once so a pulse that starts mid-tween still returns to it.
        initialScale = gameObject.transform.localScale;
    }

    public void Start()
    {
        // The count is read back from PlayerPrefs, so a cup that reached 10 in an earlier session
        // starts shaking again.
        counter = PlayerPrefs.GetInt("dummyAnswerCounter", 0);
        if (counter >= 10)
        {
            ShakeTheCup();
        }
        SetCounterText();
    }

    void ShakeTheCup()
    {
        // Start and every AddToCounter at 10 or above call this, so the flag keeps a second
        // endless loop from stacking on the first.
        if (!isShaking)
        {

            GetComponent<Image>().sprite = goldBG;
            Sequence seq = DOTween.Sequence();
            // The cup tilts +4 then -4 degrees, 0.1 s each, forever. The id lets ReleasePrize kill
            // the loop by name.
            seq.Append(gameObject.transform.DORotate(new Vector3(0, 0, 4f), .1f)).Append(gameObject.transform.DORotate(new Vector3(0, 0, -4f), .1f)).SetLoops(-1).SetId("cupShake");
            isShaking = true;
        }
    }

    public void SetCounterText()
    {
        // The label shows, say, "3 / 10". Digits and slash pass through Fa.faConvert, and only the
        // slash is drawn at size 70.
        answerCounterText.text =
        Fa.faConvert(counter.ToString()) +
         "<size=70>" +
         Fa.faConvert(" / ") +
         "</size>" +
        Fa.faConvert("10");
        // The cup grows to 1.3 times its base in 0.1 s, then eases back over 0.8 s (scale 1 goes
        // to 1.3, then back to 1).
        Vector3 newScale = new Vector3(initialScale.x * 1.3f, initialScale.y * 1.3f, initialScale.z * 1.3f);
        gameObject.transform.DOScale(newScale, .1f).OnComplete(() =>
        {
            gameObject.transform.DOScale(initialScale, .8f);
        }
        );
    }

    public void AddToCounter()
    {
        counter++;
        if (counter >= 10)
        {
            ShakeTheCup();
        }
        PlayerPrefs.SetInt("dummyAnswerCounter", counter);
        SetCounterText();
    }

    public void ReleasePrize()
    {
        // Below 10 nothing happens, and the cup keeps its normal look.
        if (counter >= 10)
        {
            StartCoroutine(AnimateCoins());
            isShaking = false;
            DOTween.Kill("cupShake", false);
            GetComponent<Image>().sprite = normalBG;
            // Killing the loop leaves the cup tilted wherever it stopped, so the rotation is reset
            // by hand.
            gameObject.transform.rotation = Quaternion.identity;
        }
    }

    IEnumerator AnimateCoins()
    {
        coinContainer.SetActive(true);
        // Each coin starts at the cup and glides to the box in 0.4 s. A new one launches every
        // 0.15 s, so five coins take 0.75 s.
        for (int i = 0; i < coins.Count; i++)
        {
            coins[i].transform.position = gameObject.transform.position;
            coins[i].transform.DOMove(coinBox.position, .4f);
            yield return new WaitForSeconds(.15f);
        }
        coinContainer.SetActive(false);
        // The whole count is paid out, so 12 answers give 12. The count is cleared only after the
        // coins are handed off.
        StartCoroutine(CoinBoxScript.instance.IncrementCoins(counter, .5f));
        counter = 0;
        PlayerPrefs.SetInt("dummyAnswerCounter", counter);
        SetCounterText();
    }

    public void GetLastLevelDummyAnswers()
    {
        string obscuredDummyAnswerList = ObscuredPrefs.GetString("lastLevelDummyAnswers");
        // A missing or empty key gives an empty list instead of a failed parse.
        if (!string.IsNullOrEmpty(obscuredDummyAnswerList))
        {
            lastLevelDummyAnswers = JsonConvert.DeserializeObject<List<string>>(obscuredDummyAnswerList);
        }
        else
        {
            lastLevelDummyAnswers = new List<string>();
        }
    }

    public void SaveLastLevelDummyAnswers(string dummyAnswer)
    {
        lastLevelDummyAnswers.Add(dummyAnswer);
        string obscuredDummyAnswerList = JsonConvert.SerializeObject(lastLevelDummyAnswers);
        ObscuredPrefs.SetString("lastLevelDummyAnswers", obscuredDummyAnswerList);
    }

    public void ResetLastLevelDummyAnswers()
    {
        // The key is kept and an empty JSON list is stored, so a later load also yields an empty
        // list.
        lastLevelDummyAnswers.Clear();
        string obscuredDummyAnswerList = JsonConvert.SerializeObject(lastLevelDummyAnswers);
        ObscuredPrefs.SetString("lastLevelDummyAnswers", obscuredDummyAnswerList);
    }
}
