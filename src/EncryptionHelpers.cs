using UnityEngine;

/// <summary>The hidden level packs are not decoded in this build: every pack reads as empty.</summary>
public static class EncryptionHelpers
{
    static bool logged;

    public static string DecryptWithTripleDes(string text, string key)
    {
        if (!logged)
        {
            logged = true;
            Debug.Log("The level packs are hidden and not decoded in this build.");
        }
        return "[]";
    }
}
