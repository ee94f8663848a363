/*
 * Tests local reminders. The Host runs pause, resume and quit, and the game prints each reminder
 * as "send id=N delay=Ss" or "cancel id=N", which the helpers parse. Expected delays are computed
 * from the local clock. AtLocalHour sets TZ so the rules tied to the hour of day can be checked at
 * a chosen hour.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameNotification;
using Xunit;

public class NotificationTests
{
    private static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    /// <summary>
    /// Seconds from now until the given hour on the local day days ahead; for example, Until(1, 18)
    /// is tomorrow at 18:00.
    /// </summary>
    private static int Until(int days, int hour) => (int)(DateTime.Today.AddDays(days).AddHours(hour) - DateTime.Now).TotalSeconds;

    private static int Delay(string output, int id) =>
        int.Parse(Regex.Match(output, $@"send id={id} delay=(-?\d+)s").Groups[1].Value);

    /// <summary>
    /// Allows up to 30 s of run time before the expected value and 2 s after it.
    /// </summary>
    private static void Near(int actual, int expected) => Assert.InRange(actual, expected - 30, expected + 2);

    /// <summary>Runs the check with the local clock in a whole-hour zone where it is now that hour.</summary>
    private static void AtLocalHour(int hour, Action check)
    {
        // The whole-hour UTC offset at which the local hour equals hour, folded into -12..11. For
        // example, hour 10 at 15 UTC gives (10 - 15 + 36) % 24 - 12 = -5.
        int offset = (hour - DateTime.UtcNow.Hour + 36) % 24 - 12;
        // Etc/GMT zone names invert the sign, so an offset of -5 is written Etc/GMT+5.
        Environment.SetEnvironmentVariable("TZ", $"Etc/GMT{(offset > 0 ? "-" : "+")}{Math.Abs(offset)}");
        // Drops the cached local zone so DateTime.Now picks up the new TZ.
        TimeZoneInfo.ClearCachedData();
        try
        {
            check();
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", null);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void Pause_SchedulesWhatHolds_ResumeCancels_QuitSchedulesAgain()
    {
        using var host = new Host();
        // Two sign-in days, two teachers with a level-up cooldown and a preparation under way, HP
        // 3, and an offline bonus stamped 3000 s ago.
        host.WriteSave("save.json", $"{{\"PlayState\":{{\"SignRecord\":{{\"_SignData\":[\"2026-01-01\",\"2026-01-02\"]}},\"TeacherStates\":[" +
            $"{{\"ID\":\"2001\",\"LevelUpCdEndStamp\":{Now + 500},\"PrepareStartStamp\":{Now - 300},\"PrepareTotalSecond\":1800}}," +
            $"{{\"ID\":\"2002\",\"LevelUpCdEndStamp\":{Now + 200},\"PrepareStartStamp\":{Now - 100},\"PrepareTotalSecond\":600}}]}}," +
            $"\"PlayerData\":{{\"HP\":3,\"OffLineBonusStamp\":{Now - 3000}}}}}");
        string output = host.Run("pause", "resume", "quit");
        string paused = output.Split("> resume")[0];
        // Id 1 is exact. Ids 2, 9 and 10 count down from stamps, so they may be a few seconds
        // short.
        Assert.Equal(2100, Delay(paused, 1));
        Assert.InRange(Delay(paused, 2), 4170, 4200);
        Near(Delay(paused, 3), Until(1, 18));
        Assert.DoesNotContain("send id=4 ", paused);
        foreach (var (id, days) in new[] { (5, 1), (8, 2), (6, 3), (7, 7) })
            Near(Delay(paused, id), Until(days, 12));
        // These fit teacher 2002's cooldown ending 200 s after the save and teacher 2001's 1800 s
        // preparation that started 300 s before it.
        Assert.InRange(Delay(paused, 9), 170, 200);
        Assert.InRange(Delay(paused, 10), 1470, 1500);
        // Resume cancels all nine reminders, and quit sends the nine again.
        Assert.Equal(9, Regex.Matches(output.Split("> quit")[0], "cancel id=").Count);
        Assert.Equal(9, Regex.Matches(output.Split("> quit")[1], "send id=").Count);

        // HP full, offline bonus capped, no sign-in days near a reward, no teachers: only the offline reminders.
        host.WriteSave("save.json", "{\"PlayerData\":{\"HP\":10,\"OffLineBonusStamp\":0}}");
        var ids = Regex.Matches(host.Run("pause"), @"send id=(\d+)").Select(m => m.Groups[1].Value);
        Assert.Equal(new[] { "5", "6", "7", "8" }, ids.Distinct().OrderBy(x => x));
    }

    [Fact]
    public void ThePrompt_OpensOnceOnAFirstStart_AndNeverWithRemindersOn()
    {
        using var host = new Host();
        // A first start with no settings shows the prompt and records that it opened, so the
        // second Run shows none.
        Assert.Contains("Pop_LocalNotification/Open", host.Run("screen"));
        Assert.Contains("LocalNotification_AutoPop", host.ReadSave("settings.json"));
        Assert.DoesNotContain("Pop_LocalNotification", host.Run("screen"));

        using var remindersOn = new Host();
        remindersOn.WriteSave("phone_notifications.txt", "on");
        Assert.DoesNotContain("Pop_LocalNotification", remindersOn.Run("screen"));
    }

    [Fact]
    public void ThePromptsButton_SwitchesRemindersOn_AndSavesTheBonusFlag()
    {
        using var host = new Host();
        // The prompt's Open button opens the phone's notification settings, closes the prompt,
        // saves the bonus flag and turns reminders on.
        string output = host.Run("click Pop_LocalNotification/Open", "screen");
        Assert.Contains("[P_SDK] notification setting opened", output);
        Assert.DoesNotContain("Pop_LocalNotification", output.Split("> screen")[1]);
        Assert.Contains("LocalNotification_Bonus", host.ReadSave("settings.json"));
        Assert.Equal("on", host.ReadSave("phone_notifications.txt"));
    }

    [Fact]
    public void FakeNotifications_ReachTheService()
    {
        // Captures the console, where the service prints, and puts it back even if a call throws.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            LocalNotificationCtrl.SendFakerNotifi();
            LocalNotificationCtrl.RmFakerNotifi();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("send id=0 delay=10s", output.ToString());
        Assert.Contains("cancel id=0", output.ToString());
    }

    [Fact]
    public void SignReminder_OnTheRewardDay_OnlyWhileNotSignedToday_AndBefore18()
    {
        TestGame.Start();
        // Live sign-in list; the finally block clears it.
        var signs = Singleton<Sign.SignCtrl>.Instance.signRecord._SignData;
        try
        {
            // Three sign-in days, none of them today.
            signs.AddRange(new[] { "2026-01-01", "2026-01-02", "2026-01-03" });
            AtLocalHour(10, () =>
            {
                // With three days signed, the reminder for the day-3 reward is due at 18:00 today.
                // Day 7 is not next, so no reminder is set for it.
                Assert.True(NotificationTool.GetSignDelay(3, out int delay));
                Near(delay, Until(0, 18));
                Assert.False(NotificationTool.GetSignDelay(7, out _));
                // Once today is in the list, no reminder is set.
                signs[2] = DateTime.Now.ToString("yyyy-MM-dd");
                Assert.False(NotificationTool.GetSignDelay(3, out _));
            });
            // Past 18:00 today's reminder would be in the past: none.
            signs[2] = "2026-01-03";
            AtLocalHour(20, () => Assert.False(NotificationTool.GetSignDelay(3, out _)));
        }
        finally
        {
            signs.Clear();
        }
    }
}
