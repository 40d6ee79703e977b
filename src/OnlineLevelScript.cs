/*
 * Picks two different levels at random from the given list into currentLevels, and asks the shared
 * gameplay instance to gather answers and create its log after each pick.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Assets.Scripts.Level_Scripts;
using Newtonsoft.Json;


public class OnlineLevelScript
{
    public List<CookieLevel> currentLevels;
    public OnlineLevelScript()
    {
        
    }

 

     public void LoadRandomLevel(List<CookieLevel> allselectedModeLevels)
    {
        currentLevels = new List<CookieLevel>();
        for(int i = 0; i < 2; i++)
        {
            bool isLevelRandamizing = true;
            while(isLevelRandamizing)
            {
                int randomPickLevelIndex = Random.Range(0, allselectedModeLevels.Count);
                // A level that is already in currentLevels is drawn again, so the two chosen
                // entries always differ.
                if(!currentLevels.Contains(allselectedModeLevels[randomPickLevelIndex]))
                {
                    currentLevels.Add(allselectedModeLevels[randomPickLevelIndex]);
                    Debug.Log("Level Index: " + randomPickLevelIndex);
                    isLevelRandamizing = false;
                }
            }
            // These calls sit inside the outer loop, so they run once per chosen level, which is
            // twice per load.
            OnlineGameplayScripts.instance.GetAllAnswers();
            OnlineGameplayScripts.instance.CreateOnlineLog();
        }

    }
}
