using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Named timers on game time. A key replaces the timer of the same key.
/// </summary>
public class TimerManager : MonoSingleton<TimerManager>
{
    private class Timer
    {
        public float Interval;
        public float TimeLeft;
        public bool Repeat;
        public Action OnTime;
    }

    private readonly Dictionary<string, Timer> _Timers = new Dictionary<string, Timer>();

    public void AddTimer(string key, float delay, Action onTime)
    {
        _Timers[key] = new Timer { Interval = delay, TimeLeft = delay, OnTime = onTime };
    }

    public void AddTimerRepeat(string key, float interval, Action onTime)
    {
        _Timers[key] = new Timer { Interval = interval, TimeLeft = interval, Repeat = true, OnTime = onTime };
    }

    public void BreakTimer(string key)
    {
        _Timers.Remove(key);
    }

    private void Update()
    {
        foreach (var pair in _Timers.ToList())
        {
            // Skips timers broken or replaced by an earlier callback of this frame.
            if (!_Timers.TryGetValue(pair.Key, out var timer) || timer != pair.Value)
                continue;
            timer.TimeLeft -= Time.deltaTime;
            if (timer.TimeLeft > 0)
                continue;
            if (timer.Repeat)
                timer.TimeLeft += timer.Interval;
            else
                _Timers.Remove(pair.Key);
            timer.OnTime?.Invoke();
        }
    }
}
