using UnityEngine;

/// <summary>The gameplay scene's meaning hint (the word meanings of a donut level).</summary>
public class HintScript : MonoBehaviour
{
    public static HintScript instance;

    public GameObject meaningHint;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void HideMeaningHint()
    {
        meaningHint.SetActive(false);
    }
}
