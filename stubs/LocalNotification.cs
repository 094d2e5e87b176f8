// Stand-in for the Android local notifications plugin (LocalNotification): scheduled notifications kept by id and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public struct ScheduledNotification
    {
        public DateTime FireTime;
        public string Title;
        public string Message;
    }

    private static readonly Dictionary<int, ScheduledNotification> scheduled = new Dictionary<int, ScheduledNotification>();

    /// <summary>
    /// In this stub no system notification is posted; the notification is only stored by id and
    /// logged.
    /// </summary>
    public static void SendNotification(int id, TimeSpan delay, string title, string message)
    {
        scheduled[id] = new ScheduledNotification { FireTime = DateTime.Now + delay, Title = title, Message = message };
        Debug.Log("Notification " + id + " in " + delay + ": " + title + " - " + message);
    }

    public static void CancelNotification(int id)
    {
        if (scheduled.Remove(id))
        {
            Debug.Log("Notification " + id + " cancelled");
        }
    }

    internal static void Reset()
    {
        scheduled.Clear();
    }
}
