// Stand-in for the phone's local notification service and its notification setting (P_SDK.Tools):
// it keeps the schedule and prints each change. The phone's on/off state starts off and is kept in
// the app's data folder (phone_notifications.txt), as the phone would keep it between runs; opening
// the setting page stands for the player switching reminders on. Not a real phone service.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class LocalNotification
{
    private static readonly Dictionary<int, (int delaySecond, string title, string content)> _Scheduled =
        new Dictionary<int, (int, string, string)>();

    public static void SendNotification(int id, int delaySecond, string title, string content)
    {
        _Scheduled[id] = (delaySecond, title, content);
        Console.WriteLine($"[LocalNotification] send id={id} delay={delaySecond}s \"{title}\" \"{content}\"");
    }

    public static void CancelNotification(int id)
    {
        if (_Scheduled.Remove(id))
            Console.WriteLine($"[LocalNotification] cancel id={id}");
    }

    public static void SendTestNotification()
    {
        SendNotification(0, 10, "测试通知", "这是一条测试通知");
    }
}

namespace P_SDK
{
    public static class Tools
    {
        private static string StateFile => Path.Combine(Application.persistentDataPath, "phone_notifications.txt");

        public static bool IsNotificationOpen()
        {
            return File.Exists(StateFile) && File.ReadAllText(StateFile).Trim() == "on";
        }

        public static void OpenNotificationSetting()
        {
            Console.WriteLine("[P_SDK] notification setting opened: reminders on");
            File.WriteAllText(StateFile, "on");
        }
    }
}
