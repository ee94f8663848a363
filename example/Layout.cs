// The host's scene, as the game's scene and prefabs would hold it: the start object and the UI
// root. Each area adds what it shows.
using UnityEngine;

public static class Layout
{
    public static void Build()
    {
        new GameObject("GameEntry").AddComponent<GameEntry>();
        var uiRoot = new GameObject("UIRoot");
        uiRoot.AddComponent<Canvas>();
    }
}
