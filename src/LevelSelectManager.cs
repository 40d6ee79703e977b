using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level-select panel: when it opens it lays one LevelTile a level of the selected mode.
/// </summary>
public class LevelSelectManager : MonoBehaviour
{
    public static LevelSelectManager instance;

    // Level counts of the packs, written by GameManager when it loads them.
    public static int donut1FaLevelcount, donut2FaLevelcount, bonzaFaLevelcount, cookieFaLevelcount, jellyFaLevelcount;

    // The tapped tile's level, from 1; the gameplay scene loads it.
    [HideInInspector] public int selectedLevelNumber;

    public Transform tileContainer;

    public EnumHelpers.GameplayModes selectedMode
    {
        get { return GameManager.instance.selectedMode; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void OnEnable()
    {
        foreach (Transform child in tileContainer)
            Destroy(child.gameObject);

        Player player = GameManager.instance.player;
        int count = 0;
        List<string> completed = null;
        switch (selectedMode)
        {
            case EnumHelpers.GameplayModes.DonutMode_1:
                count = donut1FaLevelcount;
                completed = player.DonutMode1Lang == EnumHelpers.Lang.Fa ? player.DonutMode1FaCompletedLevels : player.DonutMode1EnCompletedLevels;
                break;
            case EnumHelpers.GameplayModes.DonutMode_2:
                count = donut2FaLevelcount;
                completed = player.DonutMode2Lang == EnumHelpers.Lang.Fa ? player.DonutMode2FaCompletedLevels : player.DonutMode2EnCompletedLevels;
                break;
            case EnumHelpers.GameplayModes.BonzaMode:
                count = bonzaFaLevelcount;
                completed = player.BonzaModeLang == EnumHelpers.Lang.Fa ? player.BonzaModeFaCompletedLevels : player.BonzaModeEnCompletedLevels;
                break;
            case EnumHelpers.GameplayModes.CookieMode:
                count = cookieFaLevelcount;
                completed = player.CookieModeLang == EnumHelpers.Lang.Fa ? player.CookieModeFaCompletedLevels : player.CookieModeEnCompletedLevels;
                break;
        }

        LevelTile prefab = Resources.Load<LevelTile>("Prefabs/LevelTile");
        // The current level's tint is set on an Image of the tile itself.
        if (prefab.GetComponent<Image>() == null)
            prefab.gameObject.AddComponent<Image>();

        for (int n = 1; n <= count; n++)
        {
            LevelTile tile = Instantiate(prefab, tileContainer, false);
            tile.gameObject.name = "LevelTile " + n;
            tile.LevelNumber = n;
            if (n > completed.Count + 1)
            {
                tile.IsLocked = true;
                continue;
            }
            if (n == completed.Count + 1)
                tile.IsCurrentLevel = true;
            else if (selectedMode != EnumHelpers.GameplayModes.CookieMode)
                tile.LevelState = EnumHelpers.LevelState.Complete;
            else
            {
                // A cookie level is complete when all its key answers were found.
                bool allKeyAnswers;
                (player.CookieModeLang == EnumHelpers.Lang.Fa ? GameManager.instance.cookieFaLevelStatus : GameManager.instance.cookieEnLevelStatus).TryGetValue(n - 1, out allKeyAnswers);
                tile.LevelState = allKeyAnswers ? EnumHelpers.LevelState.Complete : EnumHelpers.LevelState.InComplete;
            }

            // The wheel, the story and the season's prize, as LevelFinishPopup and StoryTeller give them; one symbol a tile, the prize first.
            bool isTutorial = TutorialScript.instance.tutorialLevelNumbers.Contains(n);
            bool isPresent = n % 20 == 0 && (n % 4 != 0 || n % 8 == 0);
            tile.IsWheel = n % 4 == 0 && n % 8 != 0 && !isTutorial;
            tile.IsStory = n % 8 == 0 && !isTutorial && !isPresent;
            tile.IsPresent = isPresent;
        }
    }
}
