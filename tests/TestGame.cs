using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One game started in the test process as the host starts it, with its own save folder; frames
/// run through the stand-in's frame step.
/// </summary>
public static class TestGame
{
    private static bool _Started;

    public static void Start()
    {
        if (_Started)
            return;
        _Started = true;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "classroom-test-" + Guid.NewGuid().ToString("N")));
        Layout.Build();
        Frames(0.1f);
    }

    public static void Frames(float seconds)
    {
        for (int i = 0, n = (int)Math.Round(seconds * Program.FramesPerSecond); i < n; i++)
            EngineHost.Frame(1f / Program.FramesPerSecond);
    }

    /// <summary>Fills a serialized field, as the scene or prefab would.</summary>
    public static void Set(object target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        throw new ArgumentException(field);
    }

    public static T Get<T>(object target, string field)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
                return (T)info.GetValue(target);
        }
        throw new ArgumentException(field);
    }
}
