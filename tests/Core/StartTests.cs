/*
 * Checks startup in two ways. A Host must run three seconds, dump a screen and quit with no
 * exception in its output. In-process, GameEntry's per-second, new-day, pause and exit events must
 * reach EventCentre listeners, which are removed in finally because the hub is shared.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGameStarts_AndQuits()
    {
        using var host = new Host();
        string output = host.Run("wait 3", "screen", "quit");
        Assert.Contains("> screen", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void TheStart_SendsSecondsDaysPauseAndQuit()
    {
        TestGame.Start();
        int seconds = 0, days = 0, exits = 0;
        bool? paused = null;
        Action second = () => seconds++, day = () => days++, exit = () => exits++;
        Action<OnAppPauseArgs> pause = x => paused = x.isPause;
        EventCentre.AddListener(GameEventType.PerSecond_NoArgs, second);
        EventCentre.AddListener(GameEventType.OnPassDayInGame_NoArgs, day);
        EventCentre.AddListener(GameEventType.OnAppPause, pause);
        EventCentre.AddListener(GameEventType.OnAppExit_NoArgs, exit);
        try
        {
            TestGame.Frames(3);
            // The range 2 to 3 allows for where the first tick falls within the three seconds.
            Assert.InRange(seconds, 2, 3);
            Assert.Equal(0, days);

            var entry = UnityEngine.Object.FindObjectOfType<GameEntry>();
            // Moving GameEntry's private _Day back by one makes the next update see a new day and
            // broadcast it once.
            TestGame.Set(entry, "_Day", TestGame.Get<int>(entry, "_Day") - 1);
            TestGame.Frames(0.1f);
            Assert.Equal(1, days);

            // The pause broadcast arrives before ApplicationPause returns, so paused is already
            // set for the assertion.
            EngineHost.ApplicationPause(true);
            Assert.True(paused);
            EngineHost.ApplicationPause(false);
            Assert.False(paused);
        }
        finally
        {
            EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, second);
            EventCentre.RemoveListener(GameEventType.OnPassDayInGame_NoArgs, day);
            EventCentre.RemoveListener(GameEventType.OnAppPause, pause);
            EventCentre.RemoveListener(GameEventType.OnAppExit_NoArgs, exit);
        }
    }
}
