/*
 * Base for UI views that show and hide their GameObject through NGUITools and keep track of
 * whether they are open. The overloads that take a State ignore it and just call the plain Open or
 * Close.
 */
using UnityEngine;

public class GUIView : MonoBehaviour {

	public FiniteStateMachine FSM;
	protected GameObject _localGO;
	private bool _isOpen;

	/// <summary>
	/// Init must run before Open or Close, since both use the GameObject cached here. It also
	/// leaves the view closed.
	/// </summary>
	public virtual void Init () {
		_localGO = gameObject;
		Close ();
	}

	public virtual void Open() {
		NGUITools.SetActive(_localGO, true);
		_isOpen = true;
	}

	public virtual void Open(State oldState) {
		Open();
	}

	public virtual void Close () {
		NGUITools.SetActive(_localGO, false);
		_isOpen = false;
	}

	public virtual void Close(State newState) {
		Close();
	}

	protected bool IsOpen {
		get { return _isOpen; }
	}
}
