/*
 * Picks a random stage background for the time of day and places it under the stage container. It
 * then tints the characters and picks day or night music to match the stage that was chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StageManager : MonoBehaviour
{
    public List<GameObject> stagePrefabs;
    public GameObject donutCharacter;
    public GameObject donutBlinkCharacter;
    public GameObject bonzaCharacter;
    public GameObject bonzaBlinkCharacter;
    public GameObject HappyCharacterFace;
    public GameObject stageContainer;
    public AudioSource audioSource;
    public AudioClip dayClip;
    public AudioClip nightClip;

    void Start()
    {
        List<GameObject> states;

        //Day&Night Detector
        if (DateTime.Now.Hour > 18 || DateTime.Now.Hour < 6)
        {
            // Night is any hour from 19 through 5, since hour 18 fails both tests; night stages
            // are those whose names contain "night", ignoring case.
            states = stagePrefabs.Where(s => s.name.ToLower().Contains("night")).ToList();
        }
        else
        {
            states = stagePrefabs.Where(s => !s.name.ToLower().Contains("night")).ToList();
        }

        // If no prefab fits the time of day, all prefabs are used; stagePrefabs itself must not be
        // empty or the index below fails.
        if (states.Count == 0)
        {
            states = stagePrefabs;
        }

        // The integer form of Range excludes the upper bound, so the index runs from 0 to Count -
        // 1.
        var randomIndex = UnityEngine.Random.Range(0, states.Count);

        GameObject stage = Instantiate(states[randomIndex], stageContainer.transform, true);
        stage.SetActive(true);

        // The tint follows the chosen stage's name rather than the clock, so a fallback day stage
        // shown at night gets day colours and music.
        if (stage.name.ToLower().Contains("night"))
        {
            Color32 grayLight=new Color32(229, 225, 255,255);

            //set character colors
            donutCharacter.GetComponent<SpriteRenderer>().color = grayLight;
            bonzaCharacter.GetComponent<SpriteRenderer>().color = grayLight;
            donutBlinkCharacter.GetComponent<SpriteRenderer>().color = grayLight;
            bonzaBlinkCharacter.GetComponent<SpriteRenderer>().color = grayLight;
            HappyCharacterFace.GetComponent<SpriteRenderer>().color = grayLight;
            audioSource.clip = nightClip;
        }
        else
        {
            //set character colors
            donutCharacter.GetComponent<SpriteRenderer>().color = Color.white;
            bonzaCharacter.GetComponent<SpriteRenderer>().color = Color.white;
            donutBlinkCharacter.GetComponent<SpriteRenderer>().color = Color.white;
            bonzaBlinkCharacter.GetComponent<SpriteRenderer>().color = Color.white;
            audioSource.clip = dayClip;
        }
        audioSource.Play();
    }
}
