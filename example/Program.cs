// The host: does Unity's part for the game on the engine stand-in. It lays out the scene (Layout.cs),
// then reads typed commands from standard input, one a line, and ends at `quit` or at the end of
// input. Commands: wait S | click NAME | touch NAME | pause | resume | quit | screen | event NAME [ARG].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// `wait` turns seconds into frames at this rate, and each frame advances the engine by 1/30 of
    /// a second.
    /// </summary>
    public const int FramesPerSecond = 30;

    /// <summary>An app in the background runs no frames.</summary>
    private static bool _Paused;

    public static int Main(string[] args)
    {
        // The seed is optional. int.Parse throws if the value after --seed is not an integer.
        int seedIndex = Array.IndexOf(args, "--seed");
        if (seedIndex >= 0 && seedIndex + 1 < args.Length)
            UnityEngine.Random.InitState(int.Parse(args[seedIndex + 1]));

        Layout.Build();
        // One frame runs after the layout is built, before any command is read.
        EngineHost.Frame(1f / FramesPerSecond);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting into at most three parts keeps spaces in an event's ARG. "event Foo a b"
            // becomes "event", "Foo" and "a b". Blank lines and lines starting with # are skipped
            // without being echoed.
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine($"> {line.Trim()}");
            if (words[0] == "quit")
                break;
            // An exception from one command is logged, and reading continues with the next line.
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        // Reached by `quit` or by the end of input.
        EngineHost.ApplicationQuit();
        return 0;
    }

    private static void Run(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait":
                // "wait 1.5" gives round(45) = 45 frames, while "wait 0.01" gives round(0.3) = 0
                // frames. While paused, no frames run, and a `pause` takes effect even in the
                // middle of a wait.
                int frames = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * FramesPerSecond);
                for (int i = 0; i < frames && !_Paused; i++)
                    EngineHost.Frame(1f / FramesPerSecond);
                break;
            case "click":
                Click(Find(arg));
                break;
            case "touch":
                // Unlike `click`, which uses a single Toggle or Button, `touch` calls every
                // IPointerClickHandler on the object.
                foreach (var handler in Find(arg).GetComponents<IPointerClickHandler>())
                    handler.OnPointerClick(new PointerEventData());
                break;
            case "pause":
                _Paused = true;
                EngineHost.ApplicationPause(true);
                break;
            case "resume":
                _Paused = false;
                EngineHost.ApplicationPause(false);
                break;
            case "screen":
                foreach (var root in EngineHost.Roots)
                    Screen.Print(root.transform, "");
                break;
            case "event":
                GameEvents.Broadcast(arg, words.Length > 2 ? words[2] : null);
                break;
            default:
                Console.WriteLine($"unknown command: {words[0]}");
                break;
        }
    }

    /// <summary>
    /// A Toggle wins over a Button when the object has both.
    /// </summary>
    private static void Click(GameObject target)
    {
        var toggle = target.GetComponent<Toggle>();
        if (toggle != null)
            toggle.OnPointerClick(new PointerEventData());
        else if (target.GetComponent<Button>() is Button button)
            button.OnPointerClick(new PointerEventData());
        else
            Console.WriteLine($"no button or toggle on {target.name}");
    }

    /// <summary>The first active object whose name, or the end of whose path, is NAME.</summary>
    public static GameObject Find(string name)
    {
        // Roots are searched in order, and the first match wins.
        foreach (var root in EngineHost.Roots)
        {
            var found = Find(root.transform, "", name);
            if (found != null)
                return found;
        }
        throw new ArgumentException($"no active object {name}");
    }

    private static GameObject Find(Transform node, string parentPath, string name)
    {
        // Only the node's own active flag is checked. When a node is inactive, its whole subtree
        // is skipped because the recursion stops here.
        if (!node.gameObject.activeSelf)
            return null;
        string path = parentPath + node.name;
        // Paths are built like "UIRoot/MainScreen/EnterClassroomButton/Label".
        // "EnterClassroomButton/Label" matches by suffix, while a bare "Label" matches the first
        // Label reached depth-first.
        if (node.name == name || path.EndsWith("/" + name))
            return node.gameObject;
        foreach (Transform child in node)
        {
            var found = Find(child, path + "/", name);
            if (found != null)
                return found;
        }
        return null;
    }
}
