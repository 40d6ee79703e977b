// Stands in for the local-notification plug-in: a scheduled notification is logged.
using System;
using UnityEngine;

public static class LocalNotif
{
    public static void ScheduleNotif(string title, string message, DateTime time)
    {
        Debug.Log("LocalNotif: " + time + ": " + title + ": " + message);
    }
}
