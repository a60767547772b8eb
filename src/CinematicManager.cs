/*
 * Drives a top and a bottom element, each through a relative-size tween and an alpha tween. Show
 * plays all four tweens forward and Hide plays them in reverse.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class CinematicManager : MonoBehaviour {

    //---------------------------------------
    // Data
    //---------------------------------------

	public TweenRelativeSize 	Top;
	public TweenAlpha			AlphaTweenTop;
	public TweenRelativeSize 	Bottom;
	public TweenAlpha			AlphaTweenBottom;
	
	//---------------------------------------
	// Functions
	//---------------------------------------

	void Start () {
		// All four tweens are reset once at start-up, before any Show or Hide can play them.
		Top.Reset();
		AlphaTweenTop.Reset();
		Bottom.Reset();
		AlphaTweenBottom.Reset();
	}

	public void Show()
	{
		Top.Play(true);
		AlphaTweenTop.Play(true);
		Bottom.Play(true);
		AlphaTweenBottom.Play(true);
	}

	public void Hide()
	{
		Top.Play(false);
		AlphaTweenTop.Play(false);
		Bottom.Play(false);
		AlphaTweenBottom.Play(false);
	}
	
}
