/*
 * Runs one State at a time, chosen from the State components found under this object when Start
 * runs. States are stored by class name, and every stored state starts disabled. A switch calls
 * Leave on the old state and disables it, then enables the new one and calls Enter on it with the
 * old state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FiniteStateMachine : MonoBehaviour {
	public State StartState;
	public State CurrentState;

	/// <summary>
	/// The key is the class name, so only one state per class is ever reachable.
	/// </summary>
	private Dictionary<string, State> _states = new Dictionary<string, State>();

	void Start ()
	{
		if (StartState == null) {
			Debug.LogError ("Please enter the StartState in the inspector.", this);
			return;
		}
		_states.Clear ();
		// The search includes this object's own components as well as its children.
		State[] states = transform.GetComponentsInChildren<State> ();
		foreach (State state in states) {
			addState (state);
			state.Init ();
		}
		SwitchState (StartState);
	}

	public void Reset()
	{
		// Re-running Start clears and rebuilds the table, disabling every state, but keeps
		// CurrentState, so switching back to the start state is refused when already in it; the
		// current state is then enabled again.
		Start ();
		if (CurrentState) {
			CurrentState.enabled = true;
		}
	}
	
	void addState(State state)
	{
		string typeName = state.GetType ().Name;
		// If two states share a class, only the first one found is kept and given this machine;
		// any later one stays untouched.
		if (!_states.ContainsKey (typeName)) {
			_states.Add (typeName, state);
			state.SetFSM (this);
			state.enabled	=	false;
		}
	}

	public void SwitchState(string newStateName)
	{
		if(string.IsNullOrEmpty(newStateName)) {
			Debug.LogError ("FiniteStateMachine.SwitchState() new state name not valid");
			return;
		}
		if (!_states.ContainsKey (newStateName)) {
			Debug.LogError(string.Format("Requested state {0} does not exist.", newStateName));
			return;
		}
		if (CurrentState != null) {
			// Switching to the state already running is refused, so Leave and Enter never run on
			// the same state back to back.
			if (newStateName == CurrentState.GetType ().Name) {
				Debug.Log (string.Format ("FSM is already in state {0} and cannot switch.", newStateName));
				return;
			}
		}
		State oldState = CurrentState;
		State newState = _states[newStateName];
		if (CurrentState) {
			CurrentState.Leave (newState);
			CurrentState.enabled	= false;
		}
		CurrentState = newState;	
		CurrentState.enabled		= true;
		// Enter runs after CurrentState and enabled are set, so the new state already counts as
		// current inside Enter.
		CurrentState.Enter(oldState);
	}

	public void SwitchState<T>() where T : State {
		SwitchState(typeof(T).Name);
	}
	
	public void SwitchState(State s) {
		SwitchState(s.GetType().Name);
	}

	public bool IsCurrentState<T>()
	{
		// The comparison needs the exact class; a subclass of T does not match.
		return CurrentState.GetType().Equals(typeof(T));
	}

	public bool IsCurrentState(State state) {
		return CurrentState == state;
	}
}
