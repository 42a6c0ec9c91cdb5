// Stand-in for the Android local-notification plug-in: the device's reminder list, shown on the console when due.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification
{
    public enum NotificationExecuteMode { Inexact = 0 }

    class Reminder
    {
        public int id;
        public DateTime due;
        public string title;
        public string message;
    }

    static readonly List<Reminder> _reminders = new List<Reminder>();
    static LocalNotificationClock _clock;

    /// <summary>Keeps the reminder to show delaySeconds from now (by the device's clock); the same id replaces an earlier one.
    /// Colour, sound, vibration, lights and icon have nothing to show them here.</summary>
    public static void SendNotification(int id, long delaySeconds, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact)
    {
        CancelNotification(id);
        _reminders.Add(new Reminder { id = id, due = DateTime.UtcNow.AddSeconds(delaySeconds), title = title, message = message });
        Debug.Log("[Notification " + id + "] scheduled in " + delaySeconds + "s: " + title);
        if (_clock == null)
        {
            GameObject go = new GameObject("LocalNotification");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _clock = go.AddComponent<LocalNotificationClock>();
        }
    }

    public static void CancelNotification(int id)
    {
        if (_reminders.RemoveAll(r => r.id == id) > 0)
            Debug.Log("[Notification " + id + "] cancelled");
    }

    /// <summary>The ids of the reminders still to show.</summary>
    public static List<int> PendingIds
    {
        get { return _reminders.ConvertAll(r => r.id); }
    }

    internal static void ShowDue()
    {
        DateTime now = DateTime.UtcNow;
        foreach (Reminder r in _reminders.FindAll(r => r.due <= now))
        {
            _reminders.Remove(r);
            Debug.Log("[Notification " + r.id + "] " + r.title + ": " + r.message);
        }
    }
}

/// <summary>The hidden object's behaviour that checks the reminders once a frame.</summary>
internal sealed class LocalNotificationClock : MonoBehaviour
{
    void Update()
    {
        LocalNotification.ShowDue();
    }
}
