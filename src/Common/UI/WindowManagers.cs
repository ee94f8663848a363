/*
 * Opens UI prefabs on three UIRoot layers: pops, full-screen windows and game views. Each manager
 * uses a WindowLayer that loads a prefab by its enum name on the first open and caches it. Later
 * opens reactivate the cached object and move it to the top. Closing only deactivates an object.
 * WindowManager also keeps a single current window and closes it before it opens another.
 */
using System.Collections.Generic;
using UnityEngine;

public enum PopWindowName
{
    Pop_ExceptionalStudent,
    Pop_GotoTeacherOffice,
    Pop_LocalNotification,
    Pop_LvUpBonus,
    Pop_Mission,
    Pop_MissionBonusDouble,
    Pop_Setting,
    Pop_Sign,
    Pop_StudentRetrieve,
}

public enum WindowName
{
    Window_ChooseLevel,
    Window_TeacherOffice,
}

public enum GameViewName
{
    GameView_Educate,
    GameView_HangUp,
    GameView_Riddle,
}

/// <summary>
/// Opens windows of one layer: the prefab named after the window, made once under its UIRoot
/// layer and reused.
/// </summary>
public class WindowLayer
{
    private readonly Dictionary<string, GameObject> _Windows = new Dictionary<string, GameObject>();

    public IEnumerable<GameObject> Windows => _Windows.Values;

    public T Open<T>(string name, Transform layer)
    {
        // Unity reports a destroyed object as equal to null, so a destroyed window is loaded and
        // cached again.
        if (!_Windows.TryGetValue(name, out var window) || null == window)
        {
            var prefab = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, name);
            window = Object.Instantiate(prefab, layer);
            window.name = name;
            _Windows[name] = window;
        }
        // Being last among its siblings draws the window above the others on its layer.
        window.transform.SetAsLastSibling();
        window.SetActive(true);
        // This returns null when the prefab lacks the component T.
        return window.GetComponent<T>();
    }

    public T Get<T>(string name)
    {
        // A window that was never opened, or that was destroyed, returns default rather than
        // loading.
        return _Windows.TryGetValue(name, out var window) && null != window ? window.GetComponent<T>() : default;
    }

    public void Close(string name)
    {
        if (_Windows.TryGetValue(name, out var window) && null != window)
            window.SetActive(false);
    }
}

public class PopWindowManager : MonoSingleton<PopWindowManager>
{
    private readonly WindowLayer _Layer = new WindowLayer();

    public T OpenWindow<T>(PopWindowName name)
    {
        return _Layer.Open<T>(name.ToString(), UIRoot.Instance._LayerPop);
    }

    public T GetWindow<T>(PopWindowName name)
    {
        return _Layer.Get<T>(name.ToString());
    }
}

/// <summary>
/// One full-screen window at a time.
/// </summary>
public class WindowManager
{
    public static WindowManager Instance { get; } = new WindowManager();

    private readonly WindowLayer _Layer = new WindowLayer();
    private string _Current;

    public T OpenWindow<T>(WindowName name)
    {
        // Reopening the current window leaves it open and only brings it to the front again.
        if (_Current != name.ToString())
            CloseWindow();
        _Current = name.ToString();
        return _Layer.Open<T>(_Current, UIRoot.Instance._LayerWindow);
    }

    public void CloseWindow()
    {
        if (null != _Current)
            _Layer.Close(_Current);
        // The current window is cleared even when nothing was open, so a second call does nothing.
        _Current = null;
    }
}

public class GameViewManager : MonoSingleton<GameViewManager>
{
    private readonly WindowLayer _Layer = new WindowLayer();

    public T OpenWindow<T>(GameViewName name)
    {
        return _Layer.Open<T>(name.ToString(), UIRoot.Instance._LayerGameView);
    }

    public T GetWindow<T>(GameViewName name)
    {
        return _Layer.Get<T>(name.ToString());
    }

    public void CloseWindow(GameViewName name)
    {
        _Layer.Close(name.ToString());
    }

    public void CloseAll()
    {
        // Views are only deactivated and stay cached for reuse.
        foreach (var view in _Layer.Windows)
            view.SetActive(false);
    }
}

/// <summary>
/// A pop over the screen; its close button, when it has one, closes it.
/// </summary>
public class BasePopWindow : MonoBehaviour
{
    public UIButton _CloseButton;

    protected virtual void Awake()
    {
        // The close button is optional; a pop without one must be closed by code.
        if (null != _CloseButton)
            _CloseButton.onClick.AddListener(Close);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}

public class BaseGameView : MonoBehaviour
{
    /// <summary>
    /// This reflects the whole parent chain, so a view under an inactive layer reads as closed.
    /// </summary>
    public bool IsOpen => gameObject.activeInHierarchy;
}
