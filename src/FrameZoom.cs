/*
 * Shows or hides a zoomed frame together with a transparent backdrop panel, and switches itself
 * off at start when the selected mode is BonzaMode.
 */
using UnityEngine;

public class FrameZoom : MonoBehaviour
{
    public GameObject ZoomedFrame;
    public GameObject transparentPanel;

    void Start()
    {
        if(GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode){
           gameObject.SetActive(false);
        }
    }

    public void ZoomFrame()
    {
        transparentPanel.SetActive(true);
        ZoomedFrame.SetActive(true);
    }

    public void ExitZoom()
    {
        transparentPanel.SetActive(false);
        ZoomedFrame.SetActive(false);

    }
}
