using UnityEngine;
using UnityEngine.UI;

/// <summary>A popup that shows a message to the player.</summary>
public class SorryPopup : MonoBehaviour
{
    public static SorryPopup instance;

    public GameObject popup;
    public Text messageText;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowPopup(string message)
    {
        messageText.text = message.faConvert();
        popup.SetActive(true);
    }
}
