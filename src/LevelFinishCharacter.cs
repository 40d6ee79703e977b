using UnityEngine;
using UnityEngine.UI;

/// <summary>The level-finish popup's character, or at a season's end the prize the player taps for coins.</summary>
public class LevelFinishCharacter : MonoBehaviour
{
    public GameObject character;
    public Button prize;

    public void ShowCharacter()
    {
        prize.gameObject.SetActive(false);
        character.SetActive(true);
    }

    public void ShowPrize()
    {
        character.SetActive(false);
        prize.gameObject.SetActive(true);
        prize.onClick.RemoveAllListeners();
        prize.onClick.AddListener(() =>
        {
            LevelFinishPopup.instance.AddPrizeToCoins();
            ShowCharacter();
        });
    }
}
