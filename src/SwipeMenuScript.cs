using UnityEngine;

/// <summary>The main menu's swipe between its tabs.</summary>
public class SwipeMenuScript : MonoBehaviour
{
    public static SwipeMenuScript instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // The swipe stops while the mode-select view is open.
    public void DisableDragMenu()
    {
        enabled = false;
    }
}
