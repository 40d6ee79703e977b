using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Praise for each word found, stronger as the words add up, shown for a moment over the plate.
/// </summary>
public class BravoScript : MonoBehaviour
{
    public static BravoScript instance;
    public Text bravoText;

    string[] praiseFa = { "خوبه", "آفرین", "عالی", "فوق العاده", "بی نظیر" };
    string[] praiseEn = { "Good", "Great", "Excellent", "Amazing", "Unbelievable" };

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// wordsFoundBefore: how many words were found before this one (the first find passes 0); -1 for a word already found.
    /// </summary>
    public void CreateBravo(int wordsFoundBefore)
    {
        bool isFa = GameManager.instance.selectedLang == EnumHelpers.Lang.Fa;
        string[] praise = isFa ? praiseFa : praiseEn;
        string message = wordsFoundBefore < 0
            ? (isFa ? "قبلا پیدا شده" : "Already found")
            : praise[Math.Min(wordsFoundBefore, praise.Length - 1)];

        StopAllCoroutines();
        StartCoroutine(Show(isFa ? message.faConvert() : message));
    }

    IEnumerator Show(string message)
    {
        bravoText.text = message;
        yield return new WaitForSeconds(1f);
        bravoText.text = string.Empty;
    }
}
