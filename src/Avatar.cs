/*
 * Keeps the first Avatar to wake in a static field and swaps its hair sprite on request.
 */
using UnityEngine;

public class Avatar : MonoBehaviour
{
    public static Avatar instance = null;
    public SpriteRenderer hair;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ChangeHair(Sprite sprite)
    {
        hair.sprite = sprite;
    }
}
