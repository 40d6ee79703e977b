using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cookie-scene parts the shared popups reach: the level-finish video button (watch an ad to double the prize).
/// </summary>
public class SharedCookieScripts : MonoBehaviour
{
    public static SharedCookieScripts instance;
    public Button videoButton;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void EnableVideoButton(bool isEnabled)
    {
        videoButton.gameObject.SetActive(isEnabled);
    }
}
