using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The scene's coin box: coins earned anywhere are added here, with the box swelling while they land.
/// </summary>
public class CoinBoxScript : MonoBehaviour
{
    public static CoinBoxScript instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Adds the coins, refreshes the active scene's coin text and saves at once; the box shrinks back after duration.
    /// </summary>
    public IEnumerator IncrementCoins(int coins, float duration)
    {
        Vector3 initialScale = transform.localScale;
        transform.DOScale(initialScale * 1.5f, 0.2f);
        GameManager.instance.PlayGetCoinClip();
        GameManager.instance.player.CoinCount = GameManager.instance.player.CoinCount + coins;
        GameManager.instance.SetUiElements();
        GameManager.instance.player.Save();
        yield return new WaitForSeconds(duration);
        transform.DOScale(initialScale, 0.2f);
    }
}
