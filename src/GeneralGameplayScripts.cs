using System.Collections.Generic;
using Assets.Scripts.Level_Scripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Gameplay" scene of the donut and bonza modes: loads the level chosen in level select. The donut modes load
/// through DonutGameplayScripts, whose object this opens; bonza loads here.
/// </summary>
public class GeneralGameplayScripts : MonoBehaviour
{
    public static GeneralGameplayScripts instance;

    [HideInInspector] public GeneralLevelScript levelScript = new GeneralLevelScript();
    [HideInInspector] public Donut donut;
    [HideInInspector] public Vector3 donutOriginalScale;
    [HideInInspector] public int totalNumberOfLevels;
    // The level's letters.
    [HideInInspector] public List<char> charList = new List<char>();

    public Text txtCoinCount;
    public GameObject videoButton;
    public GameObject donutGameplay;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        SetUiElements();
        if (GameManager.instance.selectedMode != EnumHelpers.GameplayModes.BonzaMode)
        {
            donutGameplay.SetActive(true);
            return;
        }

        Player player = GameManager.instance.player;
        bool isFa = player.BonzaModeLang == EnumHelpers.Lang.Fa;
        donut = Resources.Load<Donut>(isFa ? "Prefabs/Tiles/donut" : "Prefabs/Tiles/donut-en");
        donutOriginalScale = donut.transform.localScale;
        GameManager.instance.selectedLang = player.BonzaModeLang;
        List<GeneralLevel> levels = isFa ? GameManager.instance.allBonzaFaLevels : GameManager.instance.LoadBonzaLevels();
        totalNumberOfLevels = levels.Count;
        levelScript.LoadLevel(LevelSelectManager.instance.selectedLevelNumber - 1, levels, isFa ? player.BonzaModeFaCompletedLevels : player.BonzaModeEnCompletedLevels);
    }

    public void SetUiElements()
    {
        txtCoinCount.text = GameManager.instance.player.CoinCount.ToString();
    }

    // The level-finish popup's button that doubles the prize for a video ad.
    public void EnableVideoButton(bool isActive)
    {
        videoButton.SetActive(isActive);
    }
}
