using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One grid cell of a cookie level; its letter stays hidden until revealed.
/// </summary>
public class CookieTile : MonoBehaviour
{
    public int CellNumber;
    public char Letter;
    public bool isDiscovered;
    public bool IsKeyLetter;

    /// <summary>
    /// Shows the letter (gold when a key answer revealed it); on the last level the cell is remembered for the next visit.
    /// </summary>
    public void RevealLetter(bool isKeyAnswer)
    {
        isDiscovered = true;
        var text = GetComponent<Text>();
        text.text = Letter.ToString();
        if (isKeyAnswer)
            text.color = new Color(1f, 0.84f, 0f);

        if (GameManager.instance.IsLastLevel(CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber))
            CookieGameplayScripts.instance.AddToDiscveredLetters(CellNumber);
    }
}
