using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's UI root: the window layers, the centre message and the transition overlay.
/// </summary>
public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance { get; private set; }

    public Transform _LayerGameView;
    public Transform _LayerWindow;
    public Transform _LayerPop;
    public Text _MessageCenter;
    public Transform _Transition;

    private const float MessageTime = 2f;
    private const float TransitionTime = 0.6f;
    private int _TransitionCount;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A centre text for about 2 s.
    /// </summary>
    public void ShowMessageCenter(string message)
    {
        Debug.Log($"[MessageCenter] {message}");
        _MessageCenter.text = message;
        _MessageCenter.gameObject.SetActive(true);
        MonoSingleton<TimerManager>.Instance.AddTimer("UIRoot_MessageCenter", MessageTime, () =>
        {
            _MessageCenter.gameObject.SetActive(false);
        });
    }

    public void ShowMessage_Student(string count)
    {
        ShowMessageCenter(string.Format("Msg_GetStudent".ToLanguage(), count));
    }

    /// <summary>
    /// Covers the screen; the action runs halfway, while it is covered.
    /// </summary>
    public void ShowTransition(Action onCovered)
    {
        string key = $"UIRoot_Transition_{++_TransitionCount}";
        _Transition.gameObject.SetActive(true);
        MonoSingleton<TimerManager>.Instance.AddTimer(key, TransitionTime / 2, () =>
        {
            onCovered?.Invoke();
            MonoSingleton<TimerManager>.Instance.AddTimer(key, TransitionTime / 2, () =>
            {
                _Transition.gameObject.SetActive(false);
            });
        });
    }
}
