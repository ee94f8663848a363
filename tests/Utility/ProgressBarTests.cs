/*
 * Builds each progress bar on a fresh GameObject, wires its text and fill, then advances game time
 * in steps and checks the text, fill, state and how many times the complete callback fires. Time
 * margins such as 2.1 or 1.1 seconds make sure a step reaches just past a sync or tween boundary,
 * and each test destroys its objects at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using Utility;
using Xunit;

public class ProgressBarTests
{
    public ProgressBarTests() => TestGame.Start();

    [Fact]
    public void Accel_PaintsAtOnce_RunsOnUnscaledTime_CompletesOnce()
    {
        var bar = new GameObject("accel").AddComponent<ProgressBarAccel>();
        bar._CDText = bar.gameObject.AddComponent<Text>();
        bar._CDFill = new GameObject("fill").AddComponent<Image>();
        // Counts the complete callbacks to prove the bar fires only once.
        int completes = 0;
        bar._OnComplete = () => completes++;

        // maxTime 60 filled in 20 s: current 10 starts at 30 of 60.
        bar.ProgressStart(10, 60, 20);
        // Text and fill are painted on start itself, before any frame: 30 of 60 gives "00:30" and
        // 0.5.
        Assert.Equal("00:30", bar._CDText.text);
        Assert.Equal(0.5f, bar._CDFill.fillAmount, 3);

        // The finally block restores the time scale even if a frame throws, because every later
        // test shares this static state.
        Time.timeScale = 0;
        try
        {
            TestGame.Frames(5);
        }
        finally
        {
            Time.timeScale = 1;
        }
        // At 3 units per unscaled second, 5 seconds add 15, so 30 becomes 45 and the fill 0.75
        // even though game time stood still.
        Assert.Equal("00:45", bar._CDText.text);
        Assert.InRange(bar._CDFill.fillAmount, 0.74f, 0.76f);

        // Another 6 seconds would reach 63, past 60, so the bar completes and stops.
        TestGame.Frames(6);
        Assert.Equal(1, completes);
        Assert.False(bar._IsStart);
        // More frames after stopping must not call the callback again.
        TestGame.Frames(2);
        Assert.Equal(1, completes);
        Object.Destroy(bar.gameObject);
    }

    [Fact]
    public void Better_SyncsEvery3s_WhileEnabled_AndCompletesOnEntering()
    {
        var go = new GameObject("better");
        // The object starts inactive so the private fields can be filled through TestGame.Set
        // before the bar is enabled.
        go.SetActive(false);
        var bar = go.AddComponent<ProgressBarBetter>();
        var fill = go.AddComponent<Image>();
        var text = new GameObject("text").AddComponent<Text>();
        TestGame.Set(bar, "_BarFill", fill);
        TestGame.Set(bar, "_BarText", text);
        go.SetActive(true);

        float current = 10, max = 100;
        int completes = 0;
        bar.InitCompleteHandle(() => current >= max, () => completes++);
        bar.InitGetter(() => current, () => max);
        // After both initialisers the bar is expected to be Working.
        Assert.Equal(ProgressBarState.Working, bar._State);

        // Between syncs it moves by game time x the growth scale.
        bar._GrowthTimeScale = 2;
        TestGame.Frames(1);
        // 10 plus 1 second times scale 2 gives about 12.
        Assert.InRange(bar.GetTimer(), 11.8f, 12.2f);
        Assert.Equal(bar.GetTimer().ToString(), text.text);
        // The fill must equal GetTimerPercent to three decimal places.
        Assert.Equal(bar.GetTimerPercent(), fill.fillAmount, 3);

        // The next sync (3 s after enabling) reads the getters again, then it moves downwards.
        current = 50;
        bar._IsLeftToRight = false;
        TestGame.Frames(2.1f);
        // The sync at 3 seconds resets the timer to 50, then about 0.1 second moving downwards at
        // scale 2 takes off roughly 0.2.
        Assert.InRange(bar.GetTimer(), 49.7f, 50f);

        current = 100;
        TestGame.Frames(3);
        // At the next sync the completion check is true, so the state turns Complete.
        Assert.Equal(ProgressBarState.Complete, bar._State);
        TestGame.Frames(3);
        // Three more seconds of syncs still leave one callback, as it fires only when Complete is
        // entered.
        Assert.Equal(1, completes);

        // No sync after OnDisable.
        go.SetActive(false);
        current = 20;
        TestGame.Frames(4);
        go.SetActive(true);
        // Re-enabling with current at 20 does not bring the state back from Complete straight
        // away.
        Assert.Equal(ProgressBarState.Complete, bar._State);
        Object.Destroy(go);
    }

    [Fact]
    public void Smooth_JumpsOnPlay_TweensEachSecond_AndCompletes()
    {
        var go = new GameObject("smooth");
        var bar = go.AddComponent<ProgressBarSmooth>();
        bar._BarFill = go.AddComponent<Image>();
        bar._BarText = new GameObject("text").AddComponent<Text>();

        int current = 40;
        bar.Play(() => current, () => 60);
        // Play shows the current value at once; the fill is 1 minus 40 of 60, one third.
        Assert.Equal("40秒", bar._BarText.text);
        Assert.Equal(1f / 3, bar._BarFill.fillAmount, 3);

        // PerSecond_NoArgs from the start tweens from 40 to 30 over one second.
        current = 30;
        TestGame.Frames(2.1f);
        Assert.Equal("30秒", bar._BarText.text);
        // 1 minus 30 of 60 gives a half fill.
        Assert.Equal(0.5f, bar._BarFill.fillAmount, 3);

        // The default condition: 0 is complete, the fill is full and nothing tweens.
        current = 0;
        TestGame.Frames(1.1f);
        // Current 0 meets the completion condition, so the fill is full.
        Assert.Equal(1f, bar._BarFill.fillAmount);

        // TweenMove goes from the synced value by the offset over one second, then calls back.
        bool moved = false;
        bar.TweenMove(10, () => moved = true);
        TestGame.Frames(0.5f);
        // The callback waits until the one-second tween has ended.
        Assert.False(moved);
        TestGame.Frames(0.6f);
        Assert.True(moved);
        Assert.Equal("11秒", bar._BarText.text);
        Object.Destroy(go);
    }
}
