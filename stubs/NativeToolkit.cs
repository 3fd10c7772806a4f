// Stand-in for the NativeToolkit device plug-in, not the plug-in: local notifications are kept in
// a list and written to the log; RateApp asks its question on the console and hands the callback
// the answer typed there ("0" rate, "1" no thanks, "2" later).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NativeToolkit
{
    public static readonly List<string> notifications = new List<string>();

    public static void ClearAllLocalNotifications() { notifications.Clear(); }

    public static void ScheduleLocalNotification(string title, string message, int id, int delayInMinutes, string sound,
        bool vibrate, string smallIcon, string largeIcon)
    {
        string line = "Notification " + id + " in " + delayInMinutes + " min: " + message;
        notifications.Add(line);
        Debug.Log(line);
    }

    public static void RateApp(string title, string message, string positiveBtnText, string neutralBtnText,
        string negativeBtnText, string appleId, Action<string> callback)
    {
        Console.WriteLine(title + " " + message);
        Console.WriteLine("0: " + positiveBtnText + ", 1: " + negativeBtnText + ", 2: " + neutralBtnText);
        callback((Console.ReadLine() ?? "").Trim());
    }

    internal static void Clear() { notifications.Clear(); }
}
