using UnityEngine;

public static class InternetConnection
{
    /// <summary>Whether the device is online.</summary>
    public static bool HasConnection()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
