using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Level_Scripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The plate: the level's letters as CookieLetter children laid in a ring.
/// </summary>
public class LetterContainer : MonoBehaviour
{
    public static LetterContainer instance;
    public List<CookieLetter> allCookies = new List<CookieLetter>();
    public Vector3 initialCookieScale = new Vector3(1f, 1f, 1f);
    public Vector3 hugeCookieScale = new Vector3(1.3f, 1.3f, 1.3f);
    public float radius = 2f;
    CookieLevel placedLevel;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Puts the level's letters on the cookies (made or dropped as the count needs) and lays them in a shuffled ring,
    /// so a second call for the same level reshuffles the same letters.
    /// Another puzzle or level, or a new online round, gets a fresh plate: no cookie keeps its sprite;
    /// a shuffle of the same cookie level keeps them.
    /// </summary>
    public void PlaceLetters(CookieLevel level)
    {
        List<char> letters = PlateLetters(level);
        bool reshuffle = level == placedLevel && CookieGameplayScripts.instance != null;
        placedLevel = level;

        while (allCookies.Count > letters.Count)
        {
            Destroy(allCookies[allCookies.Count - 1].gameObject);
            allCookies.RemoveAt(allCookies.Count - 1);
        }
        for (int i = 0; i < letters.Count; i++)
        {
            if (i == allCookies.Count)
            {
                var go = new GameObject("CookieLetter " + i);
                go.AddComponent<SpriteRenderer>();
                go.AddComponent<Text>();
                go.transform.SetParent(transform);
                allCookies.Add(go.AddComponent<CookieLetter>());
            }
            allCookies[i].Letter = letters[i];
            allCookies[i].GetComponent<Text>().text = letters[i].ToString();
            if (!reshuffle) allCookies[i].GetComponent<SpriteRenderer>().sprite = null;
        }

        var ring = allCookies.OrderBy(c => UnityEngine.Random.Range(0f, 1f)).ToList();
        for (int i = 0; i < ring.Count; i++)
        {
            double angle = 2 * Math.PI * i / ring.Count;
            ring[i].transform.localPosition = new Vector3((float)Math.Sin(angle) * radius, (float)Math.Cos(angle) * radius, 0);
            ring[i].transform.localScale = initialCookieScale;
        }
    }

    /// <summary>
    /// The letters of the answers and dummy answers, each as often as one word needs it.
    /// </summary>
    List<char> PlateLetters(CookieLevel level)
    {
        var counts = new Dictionary<char, int>();
        foreach (string word in level.Answers.Concat(level.DummyAnswers))
            foreach (var group in word.GroupBy(c => c))
                counts[group.Key] = Math.Max(counts.GetValueOrDefault(group.Key), group.Count());
        return counts.SelectMany(p => Enumerable.Repeat(p.Key, p.Value)).ToList();
    }
}
