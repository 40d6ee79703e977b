/*
 * On every enable, refreshes the shared main menu's language buttons and stars.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class ModeSelectScripts : MonoBehaviour
{
    void OnEnable()
    {
        MainMenuScript.instance.SetLangButtons();
        MainMenuScript.instance.SetStars();
    }
}
