using UnityEngine;

/// <summary>
/// A cookie on the plate carrying one letter; the finger's touches go to the line drawer.
/// </summary>
public class CookieLetter : MonoBehaviour
{
    public char Letter;

    void OnMouseDown()
    {
        LineRendererCookie.instance.StartDrag(gameObject);
    }

    void OnMouseEnter()
    {
        LineRendererCookie.instance.PickLetter(gameObject);
    }

    void OnMouseUp()
    {
        LineRendererCookie.instance.ReleaseDrag();
    }
}
