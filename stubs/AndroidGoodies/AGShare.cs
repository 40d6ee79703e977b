// Stands in for Android Goodies' sharing (DeadMosquito.AndroidGoodies.AGShare): Telegram is not installed here.
using UnityEngine;

namespace DeadMosquito.AndroidGoodies
{
    public static class AGShare
    {
        public static bool IsTelegramInstalled()
        {
            return false;
        }

        public static void SendTelegramTextMessage(string text)
        {
            Debug.Log("AGShare: Telegram message: " + text);
        }
    }
}
