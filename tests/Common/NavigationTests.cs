/*
 * Tests screen navigation in two ways. A Host runs scripted commands such as "click", "wait" and
 * "screen" against a save file and returns the printed output, which the tests split on "> screen"
 * to check each dump in order. In-process, TestGame drives SceneUtility directly and watches which
 * views exist after each frame. The in-process test writes into the shared cleared-level
 * dictionary, so its finally block must clear it and close every view before later tests run.
 */
using System;
using UnityEngine;
using Utility;
using Xunit;

public class NavigationTests
{
    /// <summary>
    /// A save whose only riddle state is level 1001 with ClearCount 1, which is enough to unlock
    /// what needs the first level cleared.
    /// </summary>
    private const string FirstLevelCleared = "{\"PlayState\":{\"PlayRiddleStates\":{\"_List\":[{\"ID\":1001,\"ClearCount\":1}]}}}";

    [Fact]
    public void GoOutToPatrol_ShowsTheGiftHint_AndGoesToTheLevelWindow()
    {
        using var host = new Host();
        // Baseline with no save: the first screen shows no gift hint.
        Assert.DoesNotContain("HintGift", host.Run("screen"));

        // Level 1002, the first not cleared, has a gift.
        host.WriteSave("save.json", FirstLevelCleared);
        // Three "screen" commands give four parts when split, and part 0 is the output before the
        // first dump.
        string output = host.Run("screen", "click EnterClassroomButton", "wait 1", "click GoOutToPatrol", "screen", "wait 1", "screen");
        Assert.Contains("GoOutToPatrol/HintGift: text \"礼物\"", output);
        var screens = output.Split("> screen");
        // screens[2] is the dump taken right after the click and still shows the classroom.
        // screens[3], one second later, shows the level window instead, so the switch waits for
        // the transition.
        Assert.Contains("GameView_HangUp", screens[2]);
        Assert.DoesNotContain("GameView_HangUp", screens[3]);
        Assert.Contains("Window_ChooseLevel/Page: text \"第2关\"", screens[3]);
    }

    [Fact]
    public void EnterClassroomButton_NamesWhatUnlocksIt_OrOpensTheClassroom()
    {
        using var host = new Host();
        // With no save the classroom is locked, so the click only posts a message and no classroom
        // view opens.
        string locked = host.Run("click EnterClassroomButton", "wait 1", "screen");
        Assert.Contains("[MessageCenter] 通关第1关后解锁教室", locked);
        Assert.DoesNotContain("GameView_HangUp", locked);

        // The same host then gets a save, and the next Run reads it, so this time the classroom
        // opens.
        host.WriteSave("save.json", FirstLevelCleared);
        string open = host.Run("click EnterClassroomButton", "wait 1", "screen");
        Assert.Contains("Layer_GameView/GameView_HangUp/Title: text \"教室\"", open);
    }

    [Fact]
    public void SceneUtility_GoesWhereCallersAsk()
    {
        TestGame.Start();
        // This is a live reference: writes to it change the unlock checks directly, and the
        // finally block undoes them.
        var cleared = Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates.DataDic;
        // An active transition object is how the test tells a navigation from a refused one.
        var transition = UIRoot.Instance._Transition.gameObject;
        try
        {
            // Locked: the message only, no transition.
            SceneUtility.GotoTeacherOffice();
            Assert.False(transition.activeSelf);
            Assert.Equal("通关第3关后解锁教师办公室", UIRoot.Instance._MessageCenter.text);

            // Clearing 1001 to 1003 meets the three-level rule named in the message above.
            for (int id = 1001; id <= 1003; id++)
                cleared[id] = new RiddleState { ID = id, ClearCount = 1 };
            SceneUtility.GotoTeacherOffice();
            Assert.True(transition.activeSelf);
            // The target window exists only after one frame, once the transition has run.
            TestGame.Frames(1);
            Assert.True(IsOpen<Window_TeacherOffice>());

            GameObject educateOnOpen = null;
            // The callback captures the educate view at the moment it opens, which proves the view
            // existed then. The teacher office stays open underneath it.
            SceneUtility.GotoEducate(() => educateOnOpen = GameObject.FindObjectOfType<GameView_Educate>()?.gameObject);
            TestGame.Frames(1);
            Assert.NotNull(educateOnOpen);
            Assert.True(IsOpen<Window_TeacherOffice>());

            // Going to the riddle view closes both the office and the educate view.
            SceneUtility.GotoRiddle();
            TestGame.Frames(1);
            Assert.True(IsOpen<GameView_Riddle>());
            Assert.False(IsOpen<Window_TeacherOffice>() || IsOpen<GameView_Educate>());

            bool chooseLevelOpen = false;
            SceneUtility.GotoChooseLevel(() => chooseLevelOpen = IsOpen<Window_ChooseLevel>());
            TestGame.Frames(1);
            Assert.True(chooseLevelOpen);
            Assert.False(IsOpen<GameView_Riddle>());

            int shownPage = 0;
            // JumpToPage takes a level ID. Level 1005 is stored as the page index and labelled as
            // the fifth level.
            Window_ChooseLevel.JumpToPage(1005, () => shownPage = GameObject.FindObjectOfType<Window_ChooseLevel>()._PageIndex);
            TestGame.Frames(1);
            Assert.Equal(1005, shownPage);
            Assert.Equal("第5关", GameObject.FindObjectOfType<Window_ChooseLevel>()._PageText.text);
        }
        finally
        {
            // Order matters here: first clear the progress, then go back to the riddle view, let
            // one frame pass, and only then close every view.
            cleared.Clear();
            SceneUtility.GotoRiddle();
            TestGame.Frames(1);
            MonoSingleton<GameViewManager>.Instance.CloseAll();
        }
    }

    private static bool IsOpen<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>() != null;
}
