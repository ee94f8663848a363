using System.Linq;
using System.Reflection;
using HangupGame;
using UnityEngine;
using Xunit;

public class ClassroomRulesTests
{
    [Fact]
    public void Rpn_ReadsFormulas_AndRefusesBadOnes()
    {
        var rpn = new RPN();
        foreach (var (formula, value) in new[] { ("2+3*4", 14.0), ("(2+3)*4", 20), ("2^3^2", 512), ("-5+2", -3), ("10*0.5^(3-1)", 2.5), ("7-2-1", 4) })
        {
            Assert.True(rpn.Parse(formula), formula);
            Assert.Equal(value, rpn.Evaluate(), 6);
        }
        Assert.DoesNotContain(new[] { "2+", "(2", "2)", "a", "" }, rpn.Parse);
    }

    [Fact]
    public void InClass_SleepWakeFastAndItems_FollowTheirRules()
    {
        TestGame.Start();
        var data = Singleton<LocalDataCtrl>.Instance;
        data._PlayState.PlayRiddleStates.DataDic[1001] = new RiddleState { ID = 1001, ClearCount = 1 };
        data._PlayerData.studentTotal.AddRange(Enumerable.Range(0, 3).Select(_ => new ClassmateData()));
        try
        {
            Utility.SceneUtility.GotoHangUpGameClassroom();
            TestGame.Frames(1);
            var view = Object.FindObjectOfType<GameView_HangUp>();
            var student = view._AllClassmateNode[0];
            student._Data.nowBookNumber = 5;
            var item = view.GetComponentsInChildren<ClassroomGameItem>().First(x => x.ItemID == 1004);
            item.Rebound.moveSpeed = 0;
            item.transform.localPosition = new Vector3(250, -250, 0);

            // Asleep: no notebooks; a tap wakes it with its animation; only Normal leads to Fast or Sleep.
            Assert.True(student._FSM.SetTransition(Transition.Classmate_Rand_Normal2Sleep));
            Assert.False(student._FSM.SetTransition(Transition.Classmate_Normal2Fast));
            var sleeping = view._AllClassmateNode[1];
            sleeping._FSM.SetTransition(Transition.Classmate_Rand_Normal2Sleep);
            TestGame.Frames(6);
            Assert.Equal(5, student._Data.nowBookNumber);
            student.TriggerStudentByFinger();
            Assert.Equal(StateID.Classmate_Normal, student._FSM.GetCurrentStateID());
            Assert.Equal("wakeUp", student.GetComponentInChildren<StudentNodeRender>().wakeUpEffect.playedState);

            // A patrol wakes the sleeper, then makes everyone Fast; its end brings them back.
            data._PlayState.ClassCommitteeEndStamp = TimeHelp.NowTimeStampTicks + 100;
            TestGame.Frames(0.1f);
            Assert.Equal(StateID.Classmate_Fast, sleeping._FSM.GetCurrentStateID());
            data._PlayState.ClassCommitteeEndStamp = 0;
            TestGame.Frames(0.1f);
            Assert.Equal(StateID.Classmate_Normal, sleeping._FSM.GetCurrentStateID());

            // An item on a student takes one on entry, then one each BonusValue2 (1 s) while touching,
            // whatever the case of the student's name; another collider leaving restarts the count.
            var target = view._AllClassmateNode[2];
            target.name = "Student_1_3";
            target._Data.nowBookNumber = 5;
            var other = new GameObject("Other").AddComponent<BoxCollider2D>();
            other.transform.position = item.transform.position = target.transform.position;
            TestGame.Frames(0.5f);
            Object.Destroy(other.gameObject);
            TestGame.Frames(2.2f);
            Assert.Equal(2, target._Data.nowBookNumber);

            // Paused, it stops moving.
            item.Rebound.moveSpeed = 100;
            EngineHost.ApplicationPause(true);
            var position = item.transform.localPosition;
            TestGame.Frames(1);
            Assert.Equal(position, item.transform.localPosition);
            EngineHost.ApplicationPause(false);
            TestGame.Frames(0.1f);
            Assert.NotEqual(position, item.transform.localPosition);

            // The next bubble waits between the config's RandTimeMin and RandTimeMax (3 and 8), plus
            // half the time left on the last shown bubble: none once it is stopped.
            DialoguePop._LastShownPop?.Stop();
            Random.InitState(1);
            var diaPop = student._StudentDiaPop;
            var generate = typeof(StudentDiaPop).GetMethod("GenNewDiaPopDelay", BindingFlags.Instance | BindingFlags.NonPublic);
            var delays = Enumerable.Range(0, 200).Select(_ =>
            {
                generate.Invoke(diaPop, null);
                return TestGame.Get<float>(diaPop, "_DiaPop_RandDelay");
            }).ToList();
            Assert.InRange(delays.Min(), 3f, 3.3f);
        }
        finally
        {
            MonoSingleton<GameViewManager>.Instance.CloseAll();
            data._PlayerData.studentTotal.Clear();
            data._PlayState.PlayRiddleStates.DataDic.Clear();
        }
    }

    [Fact]
    public void LevelUp_StopsAtTheFirstUnpaidLevelOrTheCap_AndForceUpAddsFreely()
    {
        TestGame.Start();
        var ctrl = Singleton<ClassroomAbilityCtrl>.Instance;
        var player = Singleton<PlayerDataCtrl>.Instance._PlayerData;
        var state = ctrl.GetItemState(1003);
        try
        {
            player.LearnPoint = "200";
            state.lv = "1";
            // 80, then 100, then 125: two levels paid, the third refused.
            ctrl.LevelUp(1003, 3);
            Assert.Equal(("3", "20"), (state.lv, player.LearnPoint));
            ctrl.LevelUp(1003, 5, true);
            Assert.Equal(("8", "20"), (state.lv, player.LearnPoint));
            // One level below rank 0's cap of 20, a request for three buys only the one.
            player.LearnPoint = "100000";
            state.lv = "19";
            ctrl.LevelUp(1003, 3);
            Assert.Equal("20", state.lv);
            Assert.Equal(3, ctrl.ItemUnlockNeed(1004));
        }
        finally
        {
            state.lv = "1";
            player.LearnPoint = "0";
        }
    }
}
