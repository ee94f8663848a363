/*
 * Routes game events by type to lists of delegates. Plain Action and typed Action<T> listeners
 * share one list per event. Broadcast without an argument calls only the plain listeners.
 * Broadcast with an argument calls the typed listeners that match and also the plain ones. Each
 * broadcast walks a snapshot of the list.
 */
using System;
using System.Collections.Generic;

public enum GameEventType
{
    MonthTestDone_NoArgs,
    OnAddCmTimeFromPop_NoArgs,
    OnAddCmTime_NoArgs,
    OnAddItemFrag,
    OnAppExit_NoArgs,
    OnAppPause,
    OnCharacterLevelUp,
    OnCharacterLevelUpFirst,
    OnEnterExcavateGame,
    OnFirstCompleteRiddleGame_NoArgs,
    OnGetAnswerBonus_NoArgs,
    OnGetOffLineBonus,
    OnGetStudent_NoArgs,
    OnItemLvUp,
    OnMissionComplete,
    OnMissionProgressUpdate,
    OnPassDayInGame_NoArgs,
    OnPrepareComplete,
    OnTeacherLevelUp,
    PerSecond_NoArgs,
    PopFinalTestComplete,
    SchoolMasterAddTime,
}

/// <summary>
/// Game events. One event may have plain and typed listeners; a typed broadcast calls both.
/// Listeners may add or remove listeners while a broadcast runs.
/// </summary>
public static class EventCentre
{
    private static readonly Dictionary<GameEventType, List<Delegate>> _Listeners = new Dictionary<GameEventType, List<Delegate>>();

    public static void AddListener(GameEventType type, Action listener) => Add(type, listener);
    public static void AddListener<T>(GameEventType type, Action<T> listener) => Add(type, listener);
    public static void RemoveListener(GameEventType type, Action listener) => Remove(type, listener);
    public static void RemoveListener<T>(GameEventType type, Action<T> listener) => Remove(type, listener);

    public static void Broadcast(GameEventType type)
    {
        // A typed listener is skipped when the broadcast has no argument.
        Invoke(type, x => (x as Action)?.Invoke());
    }

    public static void Broadcast<T>(GameEventType type, T arg)
    {
        Invoke(type, x =>
        {
            // A listener whose type does not match the argument falls through to the plain check
            // and is skipped when it is not an Action either.
            if (x is Action<T> typed)
                typed(arg);
            else
                (x as Action)?.Invoke();
        });
    }

    private static void Add(GameEventType type, Delegate listener)
    {
        if (!_Listeners.TryGetValue(type, out var list))
            _Listeners[type] = list = new List<Delegate>();
        // Adding the same delegate twice makes it run twice per broadcast.
        list.Add(listener);
    }

    private static void Remove(GameEventType type, Delegate listener)
    {
        if (_Listeners.TryGetValue(type, out var list))
            list.Remove(listener);
    }

    private static void Invoke(GameEventType type, Action<Delegate> call)
    {
        if (!_Listeners.TryGetValue(type, out var list))
            return;
        // A listener removed by an earlier one during this broadcast is skipped.
        foreach (var listener in list.ToArray())
        {
            if (list.Contains(listener))
                call(listener);
        }
    }
}

public class OnAppPauseArgs
{
    public bool isPause;
}
