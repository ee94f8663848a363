/*
 * A small finite state machine: each FSMState maps transitions to target state IDs, and FSMSystem
 * keeps the registered states by ID plus the current one. PerformTransition moves only when the
 * current state knows the transition and the target is registered, calling the old state's leave
 * hook, switching, then calling the new state's enter hook. Reason and Act are left to subclasses
 * and their callers.
 */
using System.Collections.Generic;
using UnityEngine;

public enum StateID
{
    Classmate_Normal,
    Classmate_Fast,
    Classmate_Sleep,
}

public enum Transition
{
    Classmate_Normal2Fast,
    Classmate_Rand_Normal2Sleep,
    Classmate_FastTimeOut,
    Classmate_SleepInterupt,
}

/// <summary>
/// A state of a finite state machine and the transitions that leave it.
/// </summary>
public abstract class FSMState
{
    private readonly Dictionary<Transition, StateID> _Transitions = new Dictionary<Transition, StateID>();

    public StateID ID { get; }

    protected FSMState(GameObject linkGo, StateID id)
    {
        ID = id;
    }

    public void AddTransition(Transition transition, StateID target)
    {
        // Adding a transition again overwrites its earlier target.
        _Transitions[transition] = target;
    }

    public bool TryGetTarget(Transition transition, out StateID target)
    {
        return _Transitions.TryGetValue(transition, out target);
    }

    public virtual void DoBeforeEntering()
    {
    }

    public virtual void DoBeforeLeaving()
    {
    }

    public abstract void Reason(GameObject player);

    public abstract void Act(GameObject player);
}

public class FSMSystem
{
    private readonly Dictionary<StateID, FSMState> _States = new Dictionary<StateID, FSMState>();

    public StateID CurrentStateID { get; private set; }
    public FSMState CurrentState { get; private set; }

    /// <summary>
    /// Starts in the given state.
    /// </summary>
    public FSMSystem(StateID startID, FSMState startState)
    {
        AddState(startState);
        CurrentStateID = startID;
        CurrentState = startState;
        // The start state gets its enter hook at construction, like any state entered later.
        startState.DoBeforeEntering();
    }

    public void AddState(FSMState state)
    {
        // A state with an ID already present replaces the earlier one.
        _States[state.ID] = state;
    }

    /// <summary>
    /// False when the current state has no such transition.
    /// </summary>
    public bool PerformTransition(Transition transition)
    {
        // A target that was never added also returns false; the current state stays and no hook
        // runs.
        if (!CurrentState.TryGetTarget(transition, out var targetID) || !_States.TryGetValue(targetID, out var target))
            return false;
        // The leave hook runs before the switch and the enter hook after it, so the enter hook
        // already sees the target as CurrentState.
        CurrentState.DoBeforeLeaving();
        CurrentStateID = targetID;
        CurrentState = target;
        target.DoBeforeEntering();
        return true;
    }
}
