using UnityEngine;

/// <summary>
/// A classroom component that follows the app's pause.
/// </summary>
public abstract class GameBase : MonoBehaviour
{
    public bool IsPaused { get; private set; }

    private void Awake()
    {
        OnAwake();
    }

    protected abstract void OnAwake();

    protected virtual void OnEnable()
    {
        EventCentre.AddListener<OnAppPauseArgs>(GameEventType.OnAppPause, OnAppPause);
    }

    protected virtual void OnDisable()
    {
        EventCentre.RemoveListener<OnAppPauseArgs>(GameEventType.OnAppPause, OnAppPause);
    }

    private void OnAppPause(OnAppPauseArgs args)
    {
        IsPaused = args.isPause;
        OnPauseToggle(args.isPause);
    }

    protected virtual void OnPauseToggle(bool pause)
    {
    }
}

// Namespaces that the game's files import and that hold nothing here.
namespace ObjectPool { }
namespace HangupItem { }
// An empty namespace of another assembly does not exist for the compiler, so it is declared here.
namespace UnityEngine.Assertions { }
