// Stand-in for the phone's local notifications (LocalNotification): it keeps what is scheduled for the host.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public enum AndroidSmallIcon
    {
        Chest
    }

    /// <summary>
    /// The notifications scheduled and not cancelled.
    /// </summary>
    public static List<(int id, long delaySeconds, string title, string message)> Scheduled { get; } =
        new List<(int, long, string, string)>();

    public static void CancelAllNotifications()
    {
        Scheduled.Clear();
    }

    public static void SendNotification(int id, long delaySeconds, string title, string message,
        AndroidSmallIcon smallIcon, Texture2D largeIcon, string channel, bool executeMode)
    {
        Scheduled.Add((id, delaySeconds, title, message));
    }
}
