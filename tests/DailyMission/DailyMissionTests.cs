/*
 * Tests daily missions through a Host that loads a save, runs commands and writes the save back on
 * quit; the helpers then read that file as JSON. Start builds a classroom save with a
 * DailyMissionState whose stamp decides whether the saved day counts as today. It also turns
 * reminders on so the notification prompt does not open. In screen dumps, row N of the mission
 * list is the Nth ID in _TodayMissionsID. The last two tests drive DailyMissionCtrl in-process and
 * restore what they change.
 */
using System;
using System.Linq;
using System.Text.Json;
using DailyMission;
using Xunit;
using static Saves;

public class DailyMissionTests
{
    /// <summary>
    /// Path prefix of a mission row; the row index that follows is the mission's position in
    /// today's list.
    /// </summary>
    private const string Rows = "Pop_Mission/Tabs/Missions/MissionRect_";
    /// <summary>
    /// Joined with newlines so more commands can be appended and the whole string split back into
    /// Run arguments.
    /// </summary>
    private const string OpenMissions = "click EnterClassroomButton\nwait 1\nclick Toggle\nclick Mission";

    /// <summary>
    /// Whole Unix seconds, the same unit as the stamp stored in the save.
    /// </summary>
    private static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    /// <summary>Today's missions with their counts (and done flags), saved at the stamp.</summary>
    private static Host Start(int stamp, string ids, string datas, string more = "", string playerData = "")
    {
        var host = new Host();
        // ids are raw JSON strings with their quotes, and datas are raw progress objects. more
        // appends further state fields after DailyMissionState, and playerData is passed on to
        // Classroom.
        host.WriteSave("save.json", Classroom(1, Students(0),
            $",\"DailyMissionState\":{{\"LastTimeStampRecorded\":{stamp},\"_TodayMissionsID\":[{ids}],\"_Datas\":[{datas}]}}{more}", playerData));
        host.WriteSave("phone_notifications.txt", "on");
        return host;
    }

    private static string Count(int id, int count, bool done = false) =>
        $"{{\"ID\":{id},\"CurrentCount\":{count},\"IsComplete\":{(done ? "true" : "false")}}}";

    private static JsonElement State(Host host) =>
        JsonDocument.Parse(host.ReadSave("save.json")).RootElement.GetProperty("PlayState").GetProperty("DailyMissionState");

    /// <summary>
    /// Mission IDs are saved as JSON strings, so they are read with GetString.
    /// </summary>
    private static string[] Today(Host host) => State(host).GetProperty("_TodayMissionsID").EnumerateArray().Select(x => x.GetString()).ToArray();

    /// <summary>
    /// First throws if the save holds no progress entry for the ID.
    /// </summary>
    private static int Progress(Host host, int id) =>
        State(host).GetProperty("_Datas").EnumerateArray().First(x => x.GetProperty("ID").GetInt32() == id).GetProperty("CurrentCount").GetInt32();

    [Fact]
    public void TheDaysSet_IsDrawnOnANewDay_AndKeptTheSameDay()
    {
        using var fresh = new Host();
        // A fresh host with no save draws a set on start and saves it on quit.
        fresh.Run("quit");
        var drawn = Today(fresh);
        // Mission 1001 always comes first, and the set holds 2 to 7 missions with no duplicates.
        Assert.Equal("1001", drawn[0]);
        Assert.InRange(drawn.Length, 2, 7);
        Assert.Equal(drawn.Length, drawn.Distinct().Count());

        // A stamp of now means the same day, so the saved list and the count on 1014 are kept.
        using var sameDay = Start(Now, "\"1001\",\"1014\",\"1004\"", Count(1014, 1));
        sameDay.Run("quit");
        Assert.Equal(new[] { "1001", "1014", "1004" }, Today(sameDay));
        Assert.Equal(1, Progress(sameDay, 1014));

        // Going two days back gives a different day whatever the local time now. The set is
        // redrawn, the stamp renewed and every count reset to 0.
        using var yesterday = Start(Now - 2 * 86400, "\"1001\",\"1014\",\"1004\"", Count(1014, 1));
        yesterday.Run("quit");
        Assert.Equal("1001", Today(yesterday)[0]);
        // A window of the last 60 s allows for how long the run takes.
        Assert.InRange(State(yesterday).GetProperty("LastTimeStampRecorded").GetInt32(), Now - 60, Now);
        Assert.DoesNotContain(State(yesterday).GetProperty("_Datas").EnumerateArray(), x => x.GetProperty("CurrentCount").GetInt32() > 0);
    }

    [Fact]
    public void Progress_CountsEachMissionsEvent_AndTheRowRepaints()
    {
        // No progress is saved. Rows are 0 = 1001, 1 = 1003, 2 = 1014, 3 = 1010 and 4 = 1013.
        using var host = Start(Now, "\"1001\",\"1003\",\"1014\",\"1010\",\"1013\"", "",
            $",\"OwnCharacterState\":{{\"_List\":[{Own("1011", 0)}]}}", ",\"StarPoint\":10");
        string output = host.Run((OpenMissions + "\nscreen\nevent MonthTestDone_NoArgs\nevent OnAddItemFrag 3001\nevent OnAddItemFrag 3002\n" +
            "event OnTeacherLevelUp\nscreen\nclick OpenCharacterListButton\nclick Pop_ExceptionalStudent/Content/Character_5/SwitchStyle/Unlocked/Button\nquit").Split('\n'));
        // screens[1] is the list before the events and screens[2] is the list after them.
        var screens = output.Split("> screen");
        Assert.Contains(Rows + "2/Progress: text \"0/1\"", screens[1]);
        Assert.Contains(Rows + "2/Button/Disable/Text: text \"未完成\"", screens[1]);
        Assert.Contains(Rows + "2/Progress: text \"1/1\"", screens[2]);
        Assert.DoesNotContain(Rows + "2/Button/Disable", screens[2]);
        Assert.Contains(Rows + "2/RedPoint", screens[2]);
        Assert.Contains(Rows + "3/Progress: text \"1/3\"", screens[2]);
        // A count of 1/3 draws a fill of 0.33.
        Assert.Contains(Rows + "3/Fill: fill 0.33", screens[2]);
        Assert.Contains(Rows + "3/Bonus/Star/Text: text \"2\"", screens[2]);
        Assert.Contains(Rows + "2/Icon: image textures/Mission_1014", screens[2]);
        Assert.Contains(Rows + "2/Name: text \"完成月考\"", screens[2]);
        // Read from the save written on quit, after the final clicks in the character list.
        Assert.Equal((1, 1, 1, 1), (Progress(host, 1014), Progress(host, 1010), Progress(host, 1013), Progress(host, 1003)));
    }

    [Fact]
    public void Collect_PaysOnce_DoublesThroughThePop_And1001CountsTheCollected()
    {
        // 1003 and 1014 start at count 1 and 1001 at none, so the rows are 0 = 1001, 1 = 1003 and
        // 2 = 1014.
        using var host = Start(Now, "\"1001\",\"1003\",\"1014\"", $"{Count(1003, 1)},{Count(1014, 1)}");
        // Row 0 is refused as unfinished, and row 2 pays on its first click and is refused on its
        // second. Row 1 opens the double pop. Reopening the list then lets row 0, now 2/2, be
        // collected.
        string output = host.Run((OpenMissions + $"\nclick {Rows}0/Button\nclick {Rows}2/Button\nclick {Rows}2/Button\nscreen\n" +
            $"click {Rows}1/Button\nscreen\nclick Pop_MissionBonusDouble/Double\nclick Pop_MissionBonusDouble/Close\n" +
            $"click Toggle\nclick Mission\nclick {Rows}0/Button\nclick Pop_MissionBonusDouble/Close\nscreen\nquit").Split('\n'));
        var screens = output.Split("> screen");
        Assert.Contains("[MessageCenter] 任务尚未完成", screens[0]);
        Assert.Contains("[MessageCenter] [HeartPoint]+2[StarPoint]+2", screens[0]);
        Assert.Contains("[MessageCenter] 任务已经完成", screens[0]);
        // After collecting, row 2 switches to its Collected style, and 1001 counts one collected
        // mission out of 2.
        Assert.Contains(Rows + "2/Button/Style: switch shows 1 Collected", screens[1]);
        Assert.Contains(Rows + "0/Progress: text \"1/2\"", screens[1]);
        Assert.Contains("Pop_MissionBonusDouble/Bonus/Star/Text: text \"3\"", screens[2]);
        // While the double pop shows, nothing under Pop_Mission/ remains in that dump.
        Assert.DoesNotContain("Pop_Mission/", screens[2].Split("\n> ")[0]);
        // With no video watched, Double pays nothing extra, and Close pays the plain 3 stars.
        Assert.Contains("[RewardedVideo] ad_mission_1003: not watched", screens[2]);
        Assert.Contains("[MessageCenter] [StarPoint]+3", screens[2]);
        Assert.Contains("[MessageCenter] [HeartPoint]+5[StarPoint]+5", screens[2]);
        var player = PlayerData(host);
        // HP is 2 + 5 = 7 and stars are 2 + 3 + 5 = 10.
        Assert.Equal((7, 10), (player.GetProperty("HP").GetInt32(), player.GetProperty("StarPoint").GetInt32()));
    }

    [Fact]
    public void AReachedMissionsBadge_OutlastsARestart_UntilCollected()
    {
        using var host = Start(Now, "\"1001\",\"1014\"", "");
        // The first run reaches mission 1014 through its event and saves on quit, so the second
        // run starts from that file.
        host.Run("event MonthTestDone_NoArgs", "quit");
        var screens = host.Run((OpenMissions + $"\nscreen\nclick {Rows}1/Button\nscreen\nquit").Split('\n')).Split("> screen");
        Assert.Contains(Rows + "1/RedPoint", screens[1]);
        // The badge on row 1 is still there after the restart and disappears once the mission is
        // collected.
        Assert.DoesNotContain(Rows + "1/RedPoint", screens[2]);
    }

    [Fact]
    public void AnInGameDayChange_LeavesTodaysStamp_SoALaterStartKeepsTheProgress()
    {
        TestGame.Start();
        var ctrl = Singleton<DailyMissionCtrl>.Instance;
        // Started yesterday and still open at midnight.
        ctrl._DailyMissionState.LastTimeStampRecorded -= 86400;
        var entry = UnityEngine.Object.FindObjectOfType<GameEntry>();
        TestGame.Set(entry, "_Day", TestGame.Get<int>(entry, "_Day") - 1);
        // The day change in this frame must leave the stamp at today; otherwise
        // CheckMissionIfReset would reset the progress set below.
        TestGame.Frames(0.1f);
        var mission = ctrl._ExcutingDailyMissions[0];
        mission.SetProgress(1);
        Assert.False(ctrl.CheckMissionIfReset());
        Assert.Equal(1, mission._MissionProgress.CurrentCount);
    }

    [Fact]
    public void AWatchedVideo_Doubles_AndADayChangeDrawsAgain()
    {
        TestGame.Start();
        var ctrl = Singleton<DailyMissionCtrl>.Instance;
        var player = Singleton<PlayerDataCtrl>.Instance._PlayerData;
        var mission = ctrl.GetMissionInfo("1013");
        try
        {
            // With the mission pop open and a video counted as watched, completing 1013 brings up
            // the double pop.
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Mission>(PopWindowName.Pop_Mission);
            mission.SetProgress(1);
            RewardedVideo.SetWatchedForTest(true);
            mission.SetComplete();
            var pop = MonoSingleton<PopWindowManager>.Instance.GetWindow<Pop_MissionBonusDouble>(PopWindowName.Pop_MissionBonusDouble);
            pop._DoubleButton.onClick.Invoke();
            // Stars are read after Double and before Close, so the 6 are paid when the pop closes.
            int stars = player.StarPoint;
            pop.Close();
            Assert.Equal(stars + 6, player.StarPoint);

            // A day change resets 1013 and redraws the set with 1001 first. The executing list
            // holds the same instance that GetMissionInfo returns.
            EventCentre.Broadcast(GameEventType.OnPassDayInGame_NoArgs);
            Assert.False(mission._MissionProgress.IsComplete);
            Assert.Equal(0, mission._MissionProgress.CurrentCount);
            Assert.Equal("1001", ctrl._DailyMissionState._TodayMissionsID[0]);
            Assert.Same(ctrl.GetMissionInfo("1001"), ctrl._ExcutingDailyMissions[0]);
        }
        finally
        {
            // Restores the shared video flag and star count for later tests.
            RewardedVideo.SetWatchedForTest(false);
            player.StarPoint = 0;
        }
    }
}
