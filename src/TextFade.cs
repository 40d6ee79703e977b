/*
 * Fades the alpha of the Text on this object over duration seconds and keeps its colour. A new
 * call stops any fade still running, so the last call wins.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Fades the Text on its object in or out.</summary>
public class TextFade : MonoBehaviour
{
    public float duration = 1f;

    public void FadeIn()
    {
        StopAllCoroutines();
        StartCoroutine(Fade(0, 1));
    }

    public void DisappearText()
    {
        StopAllCoroutines();
        StartCoroutine(Fade(1, 0));
    }

    IEnumerator Fade(float from, float to)
    {
        Text text = GetComponent<Text>();
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, from + (to - from) * t / duration);
            yield return null;
        }
        // The loop ends before t reaches duration, so the exact end alpha is set here. With a
        // duration of 0 or less the loop is skipped and only this line runs.
        text.color = new Color(text.color.r, text.color.g, text.color.b, to);
    }
}
