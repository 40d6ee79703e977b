/*
 * Shows a lock overlay over each of four gameplay modes that GameManager reports as locked,
 * exposing the first awakened component through a static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockScript : MonoBehaviour {

	public static LockScript instance;
	
	public GameObject
    Donut1_Lock,
    Donut2_Lock,
    Bonza_Lock,
    Cookie_Lock;

    public Text
        Donut1_Lock_Star,
        Donut2_Lock_Star,
        Bonza_Lock_Star,
        Cookie_Lock_Star;

    private void Awake()
    {
        // Later copies are neither registered nor destroyed.
        if(instance == null)
        {
            instance = this;
        }
    }

    public void SetLocks ()
    {
        // Needs GameManager.instance set; an overlay is active exactly when its mode is locked.
        Donut1_Lock.SetActive (GameManager.instance.isModeLocked (EnumHelpers.GameplayModes.DonutMode_1));
        Donut2_Lock.SetActive (GameManager.instance.isModeLocked (EnumHelpers.GameplayModes.DonutMode_2));
        Bonza_Lock.SetActive (GameManager.instance.isModeLocked (EnumHelpers.GameplayModes.BonzaMode));
        Cookie_Lock.SetActive (GameManager.instance.isModeLocked (EnumHelpers.GameplayModes.CookieMode));
    }




}
