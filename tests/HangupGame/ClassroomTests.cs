/*
 * End-to-end tests of the idle classroom. Each test writes a save built with the Saves helpers
 * plus extra state or player JSON, then runs scripted commands in a Host. It checks the screen
 * dumps and the notebook counts that Books reads back from the save written on quit. Reminders are
 * switched on so the notification prompt does not cover the classroom. Some hosts run under a
 * German locale, where decimals use a comma, so number parsing is exercised under both separators.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Saves;

public class ClassroomTests
{
    /// <summary>
    /// Path prefix of the seats, which are named student_row_column.
    /// </summary>
    private const string Seats = "GameView_HangUp/Seats/";
    private const string Enter = "click EnterClassroomButton";
    /// <summary>
    /// A locale whose decimal separator is a comma.
    /// </summary>
    private const string German = "de_DE.UTF-8";

    private static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    private static Host Start(string save)
    {
        var host = new Host();
        host.WriteSave("save.json", save);
        host.WriteSave("phone_notifications.txt", "on");
        return host;
    }

    /// <summary>
    /// Skip(1) drops the output before the first dump, so index 0 is the first screen.
    /// </summary>
    private static string[] Screens(string output) => output.Split("> screen").Skip(1).ToArray();

    [Fact]
    public void Entering_SeatsStudentsAndSkins_AddsAwayNotebooks_AndRetrievesTheMissing()
    {
        // Four seats, three students holding 2, 0 and 5 notebooks, and character 1017 owned at
        // level 1.
        using var host = Start(Classroom(4, Students(2, 0, 5), $",\"OwnCharacterState\":{{\"_List\":[{Own("1017", 1)}]}}"));
        var screens = Screens(host.Run("wait 10", Enter, "wait 1", "screen", "click Retrieve", "wait 1", "screen", "quit"));
        // Character 1017 dresses the first student in its skin, the second student gets a default
        // skin, and seat 1_4 stays empty.
        Assert.Contains(Seats + "student_1_1/Render/Skin_1017(Clone)/Person: text \"雷神\"", screens[0]);
        Assert.Contains(Seats + "student_1_2/Render/Skin_Girl(Clone)/Person", screens[0]);
        Assert.Contains(Seats + "student_1_4/Desk: text \"空座位\"", screens[0]);
        Assert.Contains("Pop_StudentRetrieve/Retrieve", screens[0]);
        Assert.Contains("[MessageCenter] 获得学生 x1", screens[0]);
        // Retrieve leaves the classroom and opens the level window.
        Assert.Contains("Window_ChooseLevel", screens[1]);
        Assert.DoesNotContain("GameView_HangUp", screens[1]);
        // 10 s away at 5 s a notebook: two each, once; the retrieved student starts with none.
        Assert.Equal(new[] { 4, 2, 7, 0 }, Books(host));
    }

    [Fact]
    public void Notebooks_PileUpByState_UpToTheMax()
    {
        // Item 1002's 4.9 s at level 2, less 20 % (character 1012): a notebook each 3.92 s, in a
        // locale that writes 4,9 too.
        using var normal = Start(Classroom(1, Students(0, 9),
            $",\"HangupItemStates\":{{\"_List\":[{{\"ID\":1002,\"lv\":\"2\"}}]}},\"OwnCharacterState\":{{\"_List\":[{Own("1012", 1)}]}}"));
        // Setting Culture on the host changes the locale the game process runs in.
        normal.Culture = German;
        normal.Run(Enter, "wait 9");
        // Nine seconds at 3.92 s a notebook gives the first student 2. The second starts at 9 and
        // stops at the cap of 10.
        Assert.Equal(new[] { 2, 10 }, Books(normal));

        // Patrolling: Fast, 2x times 2 (character 1006's 200 %): a notebook each second.
        using var patrol = Start(Classroom(1, Students(0, 9),
            $",\"ClassCommitteeEndStamp\":{Now + 100},\"OwnCharacterState\":{{\"_List\":[{Own("1012", 1)},{Own("1006", 2)}]}}"));
        Assert.Contains(Seats + "student_1_1/Render/Skin_Boy(Clone)/Style/Fast: text \"奋笔疾书\"", patrol.Run(Enter, "wait 9", "screen"));
        // The first student gets 8 in 9 s of class, and the second is again held at 10.
        Assert.Equal(new[] { 8, 10 }, Books(patrol));
    }

    [Fact]
    public void Tap_TakesANotebook_PaysPoints_AndShowsAPaper()
    {
        // Student 1_2 starts with 3 notebooks, the player with 1000 learn points.
        using var host = Start(Classroom(1, Students(2, 3), $",\"OwnCharacterState\":{{\"_List\":[{Own("1014", 1)}]}}", ",\"LearnPoint\":\"1000\""));
        host.Culture = German;
        var screens = Screens(host.Run(Enter, "wait 1", "touch student_1_2", "screen", "wait 2.1", "screen", "quit"));
        // During the tap the paper shows and the student has no bubble; 2.1 s later the paper is
        // gone.
        Assert.Contains(Seats + "student_1_2/Render/Hangup_Papers(Clone)/Paper: text \"纸\"", screens[0]);
        Assert.DoesNotContain(Seats + "student_1_2/DialoguePop/Text", screens[0]);
        Assert.DoesNotContain("Paper", screens[1]);
        // Item 1003's 10 points, plus 20 % (character 1014).
        Assert.Equal("1012", PlayerData(host).GetProperty("LearnPoint").GetString());
        // The tapped student goes from 3 to 2 notebooks.
        Assert.Equal(new[] { 2, 2 }, Books(host));
    }

    [Fact]
    public void AbilityLevelUp_PaysTheDiscountedCost_OrStops()
    {
        // 1003 starts at level 9 and 1004 at level 20, with 700 points and character 1011 for the
        // 10 % discount.
        using var host = Start(Classroom(1, Students(0, 0, 0),
            $",\"HangupItemStates\":{{\"_List\":[{{\"ID\":1003,\"lv\":\"9\"}},{{\"ID\":1004,\"lv\":\"20\"}}]}},\"OwnCharacterState\":{{\"_List\":[{Own("1011", 1)}]}}",
            ",\"LearnPoint\":\"700\""));
        host.Culture = German;
        // The clicks raise 1002 from 1 to 4 and 1003 to 10, which opens the level-up pop. The next
        // 1003 click is refused for lack of points. Costs are truncated: 72 × 0.9 = 64.8 is paid
        // as 64, and 700 - 45 - 54 - 64 - 429 = 108.
        string output = host.Run(Enter, "wait 1", "click Ability_1002", "click Ability_1002", "click Ability_1002",
            "click Ability_1003", "screen", "click Ability_1003", "click Ability_1004", "wait 1.1", "screen", "quit");
        var screens = Screens(output);
        // 45 + 54 + 64 (50 x 1.2^n less 10 %), then 429 for the tenth level of 1003.
        Assert.Equal("108", PlayerData(host).GetProperty("LearnPoint").GetString());
        Assert.Contains("Pop_LvUpBonus/Name: text \"笔记价值\"", screens[0]);
        Assert.Contains("Pop_LvUpBonus/Level: text \"Lv.10\"", screens[0]);
        Assert.Contains("[MessageCenter] 学习点不足", output);
        Assert.Contains("Pop_GotoTeacherOffice/Goto", screens[1]);
        Assert.Contains("Ability_1002/Lv: text \"Lv.4\"", screens[1]);
        // 1002's next level, 50 × 1.2^3 less 10 %, is about 77 and fits in 108, so its icon is not
        // grey. 1003's is grey.
        Assert.Contains("Ability_1003/Icon: image textures/TeacherItem_1003 grey", screens[1]);
        Assert.DoesNotContain("Ability_1002/Icon: image textures/TeacherItem_1002 grey", screens[1]);
    }

    [Fact]
    public void Abilities_LockedWhileStudentsAreShort_AndTheCudgelFollowsCharacter1008()
    {
        // Only two students: item 1004 lacks one student, and 1005 shows its own unlock rule.
        using var locked = Start(Classroom(1, Students(0, 0)));
        string output = locked.Run(Enter, "wait 1", "screen", "click Ability_1004", "click Ability_1005");
        Assert.Contains("Ability_1004/Lock/LockText: text \"还需1人解锁\"", output);
        Assert.Contains("Ability_1005/Lock/LockText: text \"3日签到解锁\"", output);
        Assert.Contains("[MessageCenter] 关卡中寻找更多学生后解锁", output);
        Assert.Contains("[MessageCenter] 解锁角色 体育委员 后可开启", output);
        // While locked, no classroom items appear.
        Assert.DoesNotContain("GameItems/Item_", output);

        // A third student and character 1008 unlock both items.
        using var open = Start(Classroom(1, Students(0, 0, 0), $",\"OwnCharacterState\":{{\"_List\":[{Own("1008", 1)}]}}"));
        output = open.Run(Enter, "wait 1", "screen");
        Assert.Contains("GameItems/Item_1004/Name", output);
        Assert.Contains("GameItems/Item_1005/Name", output);
        Assert.DoesNotContain("LockText", output);
    }

    [Fact]
    public void Skill1017_PlaysEachCooldown_AndHidesTheStudentFor5s()
    {
        using var host = Start(Classroom(1, Students(0), $",\"OwnCharacterState\":{{\"_List\":[{Own("1017", 3)}]}}"));
        // The bar starts at 30 s. At 30.5 s in class the skill plays and hides the student, who is
        // back 5 s later.
        var screens = Screens(host.Run(Enter, "wait 1", "screen", "wait 29.5", "screen", "wait 5", "screen"));
        Assert.Contains("Char_1017_Skill_CDBar/Render/Text: text \"30\"", screens[0]);
        Assert.DoesNotContain("animator Skill", screens[0]);
        Assert.Contains("Char_1017_Skill/Effect: animator Skill", screens[1]);
        Assert.DoesNotContain("Skin_1017(Clone)/Person", screens[1]);
        Assert.Contains("Skin_1017(Clone)/Person", screens[2]);

        using var notOwned = Start(Classroom(1, Students(0)));
        // Without character 1017 the cooldown bar is not drawn.
        Assert.DoesNotContain("Char_1017_Skill_CDBar/Render", notOwned.Run(Enter, "wait 1", "screen"));
    }

    [Fact]
    public void Bubbles_AreLimited_NeverBesideASpeaker_OrInRow6_AndSpecialOnEvents()
    {
        // Thirty-six students with no notebooks fill every seat, including row 6.
        using var host = Start(Classroom(1, Students(Enumerable.Repeat(0, 36).ToArray())));
        // Eight dumps two seconds apart, then three after month-test events and three after
        // patrol-time events.
        var commands = new[] { Enter }.Concat(Enumerable.Repeat(new[] { "wait 2", "screen" }, 8).SelectMany(x => x))
            .Concat(Enumerable.Repeat(new[] { "event MonthTestDone_NoArgs", "screen" }, 3).SelectMany(x => x))
            .Concat(Enumerable.Repeat(new[] { "event OnAddCmTime_NoArgs", "screen" }, 3).SelectMany(x => x));
        var screens = Screens(host.Run(commands.ToArray()));
        foreach (var screen in screens)
        {
            // Seat names carry the row and the column as one digit each.
            var speakers = Regex.Matches(screen, @"student_(\d)_(\d)/DialoguePop/Text").Select(m => (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value))).ToList();
            // At most four bubbles show at once.
            Assert.InRange(speakers.Count, 0, 4);
            Assert.DoesNotContain(speakers, s => s.Item1 == 6);
            // No two speakers sit in neighbouring seats, diagonals included.
            Assert.DoesNotContain(speakers, a => speakers.Any(b => a != b && Math.Abs(a.Item1 - b.Item1) <= 1 && Math.Abs(a.Item2 - b.Item2) <= 1));
        }
        // Ordinary bubbles appear within the 16 s, and each event brings its own lines.
        Assert.Contains(screens.Take(8), s => s.Contains("DialoguePop/Text"));
        Assert.Contains(screens.Skip(8).Take(3), s => s.Contains("月考终于考完了") || s.Contains("这次考得不错"));
        Assert.Contains(screens.Skip(11), s => s.Contains("班长来了，快写！") || s.Contains("巡逻的来了"));
    }

    [Fact]
    public void SidePanel_SlidesAndOpensEachPop_WithTheReminderButtonAndBadge()
    {
        using var host = new Host();
        host.WriteSave("save.json", Classroom(1, Students(0)));
        // The prompt is recorded as already shown, so it does not open on start, while the panel
        // still shows the reminder button and badge.
        host.WriteSave("settings.json", "{\"_Entries\":[{\"Key\":\"LocalNotification_AutoPop\",\"Value\":\"True\"}]}");
        // Each panel button closes the panel (toggle off) as it opens its pop, so Toggle is
        // clicked again before each button.
        var screens = Screens(host.Run(Enter, "wait 1", "click Toggle", "screen", "click Mission", "screen", "click Toggle", "click Achieve",
            "screen", "click Toggle", "click Sign", "click Toggle", "click Setting", "click Toggle", "click Notification", "screen"));
        Assert.Contains("HangUpLeftPannel/Pannel: animator Appear", screens[0]);
        Assert.Contains("HangUpLeftPannel/Toggle/NotificationNotice", screens[0]);
        Assert.Contains("Pop_Mission/Tabs: switch shows 0 Missions", screens[1]);
        Assert.Contains("HangUpLeftPannel/Toggle: toggle off", screens[1]);
        Assert.Contains("Pop_Mission/Tabs: switch shows 1 Achievements", screens[2]);
        foreach (var pop in new[] { "Pop_Sign/Title", "Pop_Setting/Title", "Pop_LocalNotification/Open" })
            Assert.Contains(pop, screens[3]);

        // With reminders on and the bonus flag saved, the button and its badge are gone.
        host.WriteSave("phone_notifications.txt", "on");
        host.WriteSave("settings.json", "{\"_Entries\":[{\"Key\":\"LocalNotification_Bonus\",\"Value\":\"True\"}]}");
        string output = host.Run(Enter, "wait 1", "screen");
        Assert.DoesNotContain("Pannel/Notification", output);
        Assert.DoesNotContain("NotificationNotice", output);
    }

    [Fact]
    public void Pause_StopsStudentsAndTheSkillTimer_ResumeGoesOn()
    {
        using var host = Start(Classroom(1, Students(0), $",\"OwnCharacterState\":{{\"_List\":[{Own("1017", 1)}]}}"));
        // Pause after 2 s of class, wait 10 s while paused, then resume for 2 s.
        var screens = Screens(host.Run(Enter, "wait 2", "pause", "screen", "wait 10", "screen", "resume", "wait 2", "screen", "quit"));
        string Timer(string screen) => Regex.Match(screen, "CDBar/Render/Text: text \"(\\d+)\"").Groups[1].Value;
        Assert.Equal(Timer(screens[0]), Timer(screens[1]));
        // The timer is frozen across the paused dumps and moves again after resume.
        Assert.NotEqual(Timer(screens[1]), Timer(screens[2]));
        // 4 s in class, not 14: no notebook yet at 5 s each.
        Assert.Equal(new[] { 0 }, Books(host));
    }
}
