// Stand-in for the ELAN local-notification plug-in: there is no device to show a notification, so
// what the game schedules is kept in ELANManager.scheduled, where a test can read it, and each
// reminder scheduled or cancelled is printed in one line.
using System.Collections.Generic;
using UnityEngine;

public static class ELANManager
{
    /// <summary>One scheduled notification: delay in seconds from now, repeat every that many seconds (0: once).</summary>
    public class LocalNotification
    {
        public string title;
        public string message;
        public long delay;
        public long repeat;
    }

    /// <summary>Every notification scheduled and not cancelled, oldest first.</summary>
    public static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

    public static void SendNotification(string title, string message, long delay)
    {
        Schedule(title, message, delay, 0);
    }

    public static void ScheduleRepeatingNotification(string title, string message, long delay, long rep)
    {
        Schedule(title, message, delay, rep);
    }

    /// <summary>Removes the repeating notifications.</summary>
    public static void CancelRepeatingNotification()
    {
        foreach (LocalNotification n in scheduled.FindAll(n => n.repeat > 0))
        {
            scheduled.Remove(n);
            Print("cancelled", n);
        }
    }

    static void Schedule(string title, string message, long delay, long repeat)
    {
        LocalNotification n = new LocalNotification { title = title, message = message, delay = delay, repeat = repeat };
        scheduled.Add(n);
        Print("scheduled", n);
    }

    static void Print(string what, LocalNotification n)
    {
        Debug.Log("ELANManager: " + what + " " + n.title + ": " + n.message + " in " + n.delay + " s" + (n.repeat > 0 ? ", every " + n.repeat + " s" : ""));
    }
}
