/*
 * Runs the splash: after 1.5 seconds it fades the background to 0.85 alpha, then fades both logos
 * in, and starts loading the main menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class SplashScript : MonoBehaviour
{

    public GameObject transparentBG;
    public Image DalnetoLogo;
    public Image PELNETIALogo;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LoadMainMenu());

    }

    private IEnumerator LoadMainMenu()
    {
        yield return new WaitForSeconds(1.5f);

        transparentBG.GetComponent<Image>().DOFade(0.85f, 0.5f).OnComplete(() =>
        {

            DalnetoLogo.DOFade(1f, 0.5f);
            PELNETIALogo.DOFade(1f, 0.5f);
        });
        // Runs as soon as the background fade starts, not after the logo tweens finish.
        SceneManager.LoadSceneAsync("MainMenu");
    }
}
