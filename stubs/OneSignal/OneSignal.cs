// Stands in for the OneSignal push SDK: initialisation is logged; no notification ever arrives.
using UnityEngine;

public class OneSignal
{
    public enum OSInFocusDisplayOption { Notification }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static OSInFocusDisplayOption inFocusDisplayType;

    public static UnityBuilder StartInit(string appId)
    {
        return new UnityBuilder { appId = appId };
    }

    public class UnityBuilder
    {
        internal string appId;

        public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            // The handler is dropped and never called; OneSignal calls it when a notification is
            // opened.
            return this;
        }

        public void EndInit()
        {
            Debug.Log("OneSignal: initialised for app " + appId);
        }
    }
}

public class OSNotificationOpenedResult
{
}
