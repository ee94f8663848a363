/*
 * Unit tests for the static EventCentre hub, the TimerManager singleton and the conversion
 * extensions. EventCentre is shared by every test, so each listener added here is removed before
 * the test ends. The timer test advances simulated time with TestGame.Frames.
 */
using System;
using System.Collections.Generic;
using Utility;
using Xunit;

public class CoreTests
{
    [Fact]
    public void EventCentre_CallsTypedAndPlainListeners_AndToleratesChangesDuringBroadcast()
    {
        var calls = new List<string>();
        Action plain = () => calls.Add("plain");
        Action<OnAppPauseArgs> typed = x => calls.Add("typed " + x.isPause);
        Action late = () => calls.Add("late");
        Action remover = null;
        remover = () =>
        {
            EventCentre.RemoveListener(GameEventType.OnAddCmTimeFromPop_NoArgs, plain);
            EventCentre.AddListener(GameEventType.OnAddCmTimeFromPop_NoArgs, late);
        };

        EventCentre.AddListener(GameEventType.OnGetAnswerBonus_NoArgs, plain);
        // One event holds both a plain Action and a typed Action<OnAppPauseArgs>. A broadcast with
        // an argument calls both in the order they were added, and the plain one ignores the
        // argument.
        EventCentre.AddListener(GameEventType.OnGetAnswerBonus_NoArgs, typed);
        EventCentre.Broadcast(GameEventType.OnGetAnswerBonus_NoArgs, new OnAppPauseArgs { isPause = true });
        Assert.Equal(new[] { "plain", "typed True" }, calls);
        EventCentre.RemoveListener(GameEventType.OnGetAnswerBonus_NoArgs, plain);
        EventCentre.RemoveListener(GameEventType.OnGetAnswerBonus_NoArgs, typed);

        calls.Clear();
        // remover is added before plain. During the broadcast it removes plain, so plain is not
        // called in that same broadcast. The late listener it adds runs only from the next
        // broadcast on, so calls stays empty.
        EventCentre.AddListener(GameEventType.OnAddCmTimeFromPop_NoArgs, remover);
        EventCentre.AddListener(GameEventType.OnAddCmTimeFromPop_NoArgs, plain);
        EventCentre.Broadcast(GameEventType.OnAddCmTimeFromPop_NoArgs);
        Assert.Empty(calls);
        EventCentre.RemoveListener(GameEventType.OnAddCmTimeFromPop_NoArgs, remover);
        EventCentre.Broadcast(GameEventType.OnAddCmTimeFromPop_NoArgs);
        Assert.Equal(new[] { "late" }, calls);
        EventCentre.RemoveListener(GameEventType.OnAddCmTimeFromPop_NoArgs, late);
    }

    [Fact]
    public void TimerManager_RunsOnceOrRepeats_AndAKeyReplaces()
    {
        TestGame.Start();
        var timers = MonoSingleton<TimerManager>.Instance;
        int once = 0, repeat = 0, replaced = 0;
        // Both timers use the key "test-once", so the second AddTimer replaces the first and the
        // 0.5 s callback never runs.
        timers.AddTimer("test-once", 0.5f, () => replaced++);
        timers.AddTimer("test-once", 1f, () => once++);
        timers.AddTimerRepeat("test-repeat", 1f, () => repeat++);
        // 3.05 s covers the repeats at 1, 2 and 3 s. The two seconds after BreakTimer show that
        // the repeat stopped at 3.
        TestGame.Frames(3.05f);
        timers.BreakTimer("test-repeat");
        TestGame.Frames(2);
        Assert.Equal(0, replaced);
        Assert.Equal(1, once);
        Assert.Equal(3, repeat);
    }

    [Fact]
    public void Conversions()
    {
        Assert.Equal(12, "12".ToInt());
        // Text that cannot be parsed yields the given default.
        Assert.Equal(-1, "x".ToInt(-1));
        Assert.Null(new Dictionary<string, string>().TryGetDicValue("none"));
        Assert.Equal("02:05", 125.ToMinSecond());
        Assert.Equal("5秒", 5.Second2String_Ch2());
        Assert.Equal("1分05秒", 65.Second2String_Ch2());
        // 3725 s = 3600 + 120 + 5, which is 1 h 2 min 5 s.
        Assert.Equal("1小时02分05秒", 3725.Second2String_Ch2());
    }
}
