/*
 * Plays story episodes as dialog scenes between levels. CheckForStory decides when an episode is
 * due and calls ShowCurrentEpisode. That method finds the StoryNode for the saved episode number,
 * shows the title, place and time, then lets invisibleNextButton step through the dialogs one tap
 * at a time until HideStory closes the scene. The episode number advances, and is saved, only when
 * FinishCurrentEpisode is called.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StoryTeller : MonoBehaviour
{
    public static StoryTeller instance;

    private int currentEpisode;

    private StoryNode currentNode;
    private int dialogCounter;

    public List<Image> charactersLMR;
    public List<Text> charactersLMRNameText;
    public GameObject storyContainers;
    public Text bubbleText;
    public GameObject bubble;

    public Button invisibleNextButton;
    public Button skipButton;

    public List<Sprite> maziyarSprites;
    public List<Sprite> mandanaSprites;
    public List<Sprite> atoosaSprites;
    public List<Sprite> ostadSprites;
    public List<Sprite> piremardSprites;
    public List<Sprite> hajzabihSprites;
    public List<Sprite> amooSprites;
    public List<Sprite> naratorSprites;
    public List<Sprite> pirezanSprites;
    public List<Sprite> customerSprites;

    public List<AudioClip> clips;

    private List<List<Sprite>> allcharactersPos;

    public Text titleText;
    public Text placeText;
    public Text timeText;

    [HideInInspector]
    public bool isActive;
    [HideInInspector]
    public bool isCurrentLevel;
    public AudioSource musicAudioSource;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Episode progress persists in PlayerPrefs under currentEpisode and starts at 0 when
        // nothing is stored.
        currentEpisode = PlayerPrefs.GetInt("currentEpisode", 0);
        
        // ShowNextDialog indexes this list by the numeric value of dialog.Character, so its order,
        // which differs from the field order, must match that enum.
        allcharactersPos = new List<List<Sprite>>
            {maziyarSprites,ostadSprites, mandanaSprites, atoosaSprites, 
                piremardSprites, hajzabihSprites,amooSprites,naratorSprites,
                pirezanSprites,customerSprites };
    }

    public void ShowCurrentEpisode()
    {
        musicAudioSource.mute = true;
        // Only the first node with the saved episode number is used; when none exists, no story is
        // shown.
        currentNode = GameManager.instance.allStory.FirstOrDefault(n => n.EpisodeNumber == currentEpisode);

        if (currentNode == null)
        {
            return;
        }

        storyContainers.SetActive(true);
        isActive = true;
        isCurrentLevel = true;

        StartCoroutine(SetParts());
    }

    IEnumerator SetParts()
    {
        titleText.GetComponent<TextFade>().FadeIn();
        titleText.text = Fa.faConvert($"قسمت {currentNode.EpisodeNumber} \n{currentNode.Title}");
        placeText.GetComponent<TextFade>().FadeIn();
        placeText.text = currentNode.Place != "none"
            ? Fa.faConvert(currentNode.Place)
            : string.Empty;
        timeText.GetComponent<TextFade>().FadeIn();
        timeText.text = currentNode.Time != "none"
            ? Fa.faConvert(currentNode.Time)
            : string.Empty;

        yield return new WaitForSeconds(1.5f);

        // Removing listeners first keeps a repeated episode from stacking a second handler, which
        // would skip a dialog on each tap.
        invisibleNextButton.onClick.RemoveAllListeners();
        invisibleNextButton.onClick.AddListener(() => ShowNextDialog());
        skipButton.gameObject.SetActive(true);
        bubble.SetActive(true);

        dialogCounter = 0;
        ShowNextDialog();
    }


    public void ShowNextDialog()
    {
        GameManager.instance.PlaySkipDialogClip();

        // dialogCounter points at the next dialog to show. With three dialogs, SetParts shows
        // index 0, two taps show 1 and 2, and the fourth call hides the story.
        if (dialogCounter >= currentNode.Dialogs.Count)
        {
            HideStory();
        }
        else
        {
            var dialog = currentNode.Dialogs[dialogCounter];
            HideAllCharacters();

            charactersLMR[(int) dialog.LMR].gameObject.SetActive(true);
            charactersLMR[(int) dialog.LMR].enabled = true;
            charactersLMRNameText[(int) dialog.LMR].text = Fa.faConvert(dialog.CharacterNameFa);

            var characterPoses = allcharactersPos[(int) dialog.Character];
            
            // A null pose entry hides the portrait image, while the name text in that slot is
            // still set.
            if (characterPoses[(int) dialog.Pos] != null)
            {
                charactersLMR[(int) dialog.LMR].sprite = characterPoses[(int) dialog.Pos];
            }
            else
            {
                charactersLMR[(int) dialog.LMR].enabled = false;
            }

            // An ampersand in dialog text marks a line break, so "a&b" shows as two lines.
            bubbleText.text = Fa.faConvert(dialog.Text.Replace("&", "\n"));

            // clips is indexed by the SFX enum value, so its order must follow that enum; none
            // plays nothing.
            if (dialog.SFX != DialogEnums.SFX.none)
            {
                GetComponent<AudioSource>().clip = clips[(int) dialog.SFX];
                GetComponent<AudioSource>().Play();
            }

            dialogCounter++;
        }
    }

    public void HideStory()
    {
        skipButton.gameObject.SetActive(false);
        bubble.SetActive(false);
        HideAllCharacters();
        musicAudioSource.mute = false;
        
        GetComponent<AudioSource>().Pause();

        titleText.GetComponent<TextFade>().DisappearText();
        placeText.GetComponent<TextFade>().DisappearText();
        timeText.GetComponent<TextFade>().DisappearText();

        invisibleNextButton.onClick.RemoveAllListeners();
        storyContainers.SetActive(false);
        isActive = false;
    }

    private void HideAllCharacters()
    {
        foreach (var character in charactersLMR)
        {
            character.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Advancing is separate from HideStory, so a closed episode is shown again until this is
    /// called.
    /// </summary>
    public void FinishCurrentEpisode()
    {
        currentEpisode++;
        
        PlayerPrefs.SetInt("currentEpisode",currentEpisode);
        isCurrentLevel = false;
    }


    public void CheckForStory(int levelNumber)
    {
        // An episode is due after every eighth level. For example, levelNumber 7 qualifies (7 + 1
        // = 8) if level 8 is not a tutorial level and IsLastLevel(7) returns true.
        if (((levelNumber+1) % 8 == 0 && 
            !TutorialScript.instance.tutorialLevelNumbers.Contains(levelNumber + 1)) && 
            GameManager.instance.IsLastLevel(levelNumber))
        {
            ShowCurrentEpisode();
        }
    }
}
