// Stands in for the Android dialog and toast plug-in: a toast is printed to the log.
using UnityEngine;

public class AndroidDialogAndToastBinding : MonoBehaviour
{
    static AndroidDialogAndToastBinding _instance;

    // Callers never create it: made on first use and kept across scenes.
    public static AndroidDialogAndToastBinding instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("AndroidDialogAndToastBinding").AddComponent<AndroidDialogAndToastBinding>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public void toastLong(string text)
    {
        Debug.Log("Toast (long): " + text);
    }

    public void toastShort(string text)
    {
        Debug.Log("Toast (short): " + text);
    }
}
