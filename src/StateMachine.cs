using System;
using System.Collections.Generic;
using Assets.Scripts.Utils.FSM;

public class StateMachine<TAgent, TBehavior> where TAgent : UnityEngine.MonoBehaviour
{
    private readonly Dictionary<TBehavior, State<TAgent, TBehavior>> _stateMapping =
        new Dictionary<TBehavior, State<TAgent, TBehavior>>();

    private State<TAgent, TBehavior> _globalState;
    private State<TAgent, TBehavior> _currentState;

    public StateMachine(TAgent agent)
    {
        Agent = agent;
    }

    public TBehavior CurrentStateType { get; private set; }

    public TAgent Agent { get; private set; }

    /// <summary>
    /// Maps a state to a specific operation type
    /// </summary>
    /// <exception cref="Exception">Throws an exception if the behavior type is already registered in the state mapping</exception>
    public void RegisterState(TBehavior behavior, State<TAgent, TBehavior> state)
    {
        if (_stateMapping.ContainsKey(behavior))
        {
            throw new Exception(string.Format("Behavior '{0}' already mapped.", behavior));
        }

        _stateMapping.Add(behavior, state);
        state.SetOwningStateMachine(this);
    }

    /// <summary>
    /// Changes the current state to a specified behavior, can be used in update
    /// </summary>
    public void SetCurrentState(TBehavior behavior)
    {
        // Asking for the behaviour that is already active does nothing, so Exit and Enter do not
        // run again; a first call with the default key still goes through because no state is
        // running yet.
        if (_currentState != null && behavior.Equals(CurrentStateType))
        {
            return;
        }

        var state = FindStateByBehavior(behavior);

        if (state == null)
        {
            throw new Exception(string.Format("Couldn't find state '{0}'.", behavior));
        }

        // The type is recorded before ChangeState, so Enter already sees the new CurrentStateType.
        CurrentStateType = behavior;
        ChangeState(ref _currentState, state);
    }

    /// <summary>
    /// Can be used to change the state accessible in all states, can also be used in update
    /// </summary>
    public void SetGlobalState(State<TAgent, TBehavior> newState)
    {
        // A null state is ignored, so once a global state is set it cannot be cleared.
        if (newState == null)
        {
            return;
        }

        newState.SetOwningStateMachine(this);
        ChangeState(ref _globalState, newState);
    }

    private void ChangeState(ref State<TAgent, TBehavior> currentState, State<TAgent, TBehavior> newState)
    {
        if (currentState != null)
        {
            currentState.Exit();
        }

        currentState = newState;
        if (currentState != null)
        {
            currentState.Enter();
        }
    }

    /// <summary>
    /// Finds the associated state to a specific behavior
    /// </summary>
    /// <returns>Returns null if nothing is found</returns>
    private State<TAgent, TBehavior> FindStateByBehavior(TBehavior behavior)
    {
        State<TAgent, TBehavior> result;
        return !_stateMapping.TryGetValue(behavior, out result) ? null : result;
    }

    /// <summary>
    /// Call this at the end of the owner method
    /// </summary>
    public void Update()
    {
        if (_globalState != null)
        {
            _globalState.Update();
        }

        if (_currentState != null)
        {
            _currentState.Update();
        }
    }
}
