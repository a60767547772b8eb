/*
 * Base for the states run by FiniteStateMachine. The machine hands itself over through SetFSM and
 * then brackets a state's active time with Enter and Leave. While the state is entered, each
 * frame's Update is passed on to OnUpdate for subclasses.
 */
using UnityEngine;

public class State : MonoBehaviour {
    protected	bool _isInState;
    protected	FiniteStateMachine _fsm;
	
	public void SetFSM(FiniteStateMachine fsm) {
		this._fsm = fsm;
	}

	public virtual void Init(){}

	public virtual void Enter (State oldState) {
		_isInState = true;
	}

	public virtual void Leave (State newState) {
		_isInState = false;
	}

	/// <summary>
	/// OnUpdate runs only between Enter and Leave. Subclasses that override Enter or Leave must
	/// call the base versions to keep the _isInState flag set correctly.
	/// </summary>
	void Update () {
		if (_isInState) {
			OnUpdate();
		}
	}

	protected virtual void OnUpdate() {
		// override this method in derived classes
	}

}
