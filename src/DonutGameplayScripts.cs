/*
 * Sets up a donut-mode level when the object is enabled. It picks the pattern and level lists for
 * the language of the selected donut mode and loads the matching donut prefab into
 * GeneralGameplayScripts. It then hands the level chosen in level select to the shared level
 * script. LoadLevel and LoadNextDonutLevel both choose the player's completed-level list by
 * selectedMode and selectedLang and pass it with allDonutLevels to levelScript. The meaning panel
 * is filled from the current level's hints. OnEnable needs the GameManager,
 * GeneralGameplayScripts, LevelSelectManager and HintScript singletons to exist already.
 */
using Assets.Scripts.Level_Scripts;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DonutGameplayScripts : MonoBehaviour {
    public List<Button> meaningBoxes;
    public GameObject meaningPanel;
    /// <summary>
    /// Only the first component to be enabled claims this. A later one leaves the existing
    /// reference in place.
    /// </summary>
    [HideInInspector] public static DonutGameplayScripts instance;

    /// <summary>
    /// Both lists are set in OnEnable and then read by LoadLevel, LoadNextDonutLevel and the level
    /// count below.
    /// </summary>
    public List<GeneralLevel> allDonutLevels { get; set; }
    public List<Pattern> allPatterns { get; set; }

    private void OnEnable() {
        if (instance == null)
            instance = this;

        // The Persian lists were already decrypted and cached by GameManager, so they are reused
        // here. The other language is decrypted again on every enable. Both follow the mode's own
        // language, which the lines below also make selectedLang.
        if ((GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1 ? GameManager.instance.player.DonutMode1Lang : GameManager.instance.player.DonutMode2Lang) == EnumHelpers.Lang.Fa) {
            allPatterns = GameManager.instance.allFaPatterns;
            allDonutLevels = GameManager.instance.allDonut1FaLevels;
        }
        else {
            allPatterns = GameManager.instance.LoadPatterns(EnumHelpers.GameplayModes.DonutMode_1);
            allDonutLevels = GameManager.instance.LoadDonutLevels(EnumHelpers.GameplayModes.DonutMode_1);
        }

        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1) {
            // A Persian mode gets the "donut" prefab and any other language gets "donut-en". The
            // prefab's own localScale is recorded in donutOriginalScale right after.
            GeneralGameplayScripts.instance.donut = Resources.Load<Donut>(GameManager.instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa ? "Prefabs/Tiles/donut" : "Prefabs/Tiles/donut-en");
            GeneralGameplayScripts.instance.donutOriginalScale = GeneralGameplayScripts.instance.donut.transform.localScale;
            // selectedLang is set here, so the LoadLevel call at the end of OnEnable reads the
            // completed list for this language.
            GameManager.instance.selectedLang = GameManager.instance.player.DonutMode1Lang;
        }
        else {
            GeneralGameplayScripts.instance.donut = Resources.Load<Donut>(GameManager.instance.player.DonutMode2Lang == EnumHelpers.Lang.Fa ? "Prefabs/Tiles/donut" : "Prefabs/Tiles/donut-en");
            GeneralGameplayScripts.instance.donutOriginalScale = GeneralGameplayScripts.instance.donut.transform.localScale;
            GameManager.instance.selectedLang = GameManager.instance.player.DonutMode2Lang;
            // Only DonutMode_2 hides the meaning hint when it is enabled.
            HintScript.instance.HideMeaningHint();
        }

        GeneralGameplayScripts.instance.totalNumberOfLevels = allDonutLevels.Count();
        // The selected number is reduced by one before it reaches levelScript, so picking level 1
        // passes 0.
        LoadLevel(LevelSelectManager.instance.selectedLevelNumber - 1);
    }

    /// <summary>
    /// Returns whatever levelScript.LoadNextLevel reports. The completed list passed is the
    /// player's own list object, not a copy.
    /// </summary>
    public bool LoadNextDonutLevel() {
        // For a mode other than the two donut modes, this empty list is what reaches levelScript.
        var completedLevelNames = new List<string>();

        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
            completedLevelNames = GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? GameManager.instance.player.DonutMode1FaCompletedLevels : GameManager.instance.player.DonutMode1EnCompletedLevels;

        else if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
            completedLevelNames = GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? GameManager.instance.player.DonutMode2FaCompletedLevels : GameManager.instance.player.DonutMode2EnCompletedLevels;

        return GeneralGameplayScripts.instance.levelScript.LoadNextLevel(allDonutLevels, completedLevelNames);
    }

    public void LoadLevel(int LevelNumber) {
        var completedLevelNames = new List<string>();

        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
            completedLevelNames = GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? GameManager.instance.player.DonutMode1FaCompletedLevels : GameManager.instance.player.DonutMode1EnCompletedLevels;

        else if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
            completedLevelNames = GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? GameManager.instance.player.DonutMode2FaCompletedLevels : GameManager.instance.player.DonutMode2EnCompletedLevels;

        GeneralGameplayScripts.instance.levelScript.LoadLevel(LevelNumber, allDonutLevels, completedLevelNames);
    }

    public void CloseMeaningsPanel() {
        meaningPanel.SetActive(false);
    }

    /// <summary>
    /// Shows one meaning box for each entry in the current level's Answers, labelled with the hint
    /// at the same index. meaningBoxes must hold at least that many buttons.
    /// </summary>
    public void FillMeaningBoxes() {
        var currentLevel = GeneralGameplayScripts.instance.levelScript.currentLevel;

        // Every box is hidden first, so boxes left over from a level with more answers do not stay
        // visible.
        foreach (var btn in meaningBoxes)
            btn.gameObject.SetActive(false);

        for (int i = 0; i < currentLevel.Answers.Count; i++) {
            meaningBoxes[i].gameObject.SetActive(true);
            meaningBoxes[i].GetComponentInChildren<Text>().text = Fa.faConvert(currentLevel.Hints[i]);
        }
    }
}
