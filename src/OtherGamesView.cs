/*
 * Other-games screen: Init collects and disables the child tweeners, Open plays them forward after
 * the base open, Close resets them first, and Back returns through OtherGamesState.
 */
using UnityEngine;

public class OtherGamesView : GUIView
{
	public OtherGamesState State;
	
	UITweener[] tweeners;

	#region View Stuff
	
	public override void Init()
	{
		tweeners = GetComponentsInChildren<UITweener>(true);
		for (int i = 0; i < tweeners.Length; i++)
		{
			tweeners[i].enabled = false;	
		}
		
		base.Init();
	}
	
	public override void Open ()
	{
	
		base.Open ();
		
		for (int i = 0; i < tweeners.Length; i++)
		{
			tweeners[i].Play(true);	
		}
		
	}

	public override void Close ()
	{
		for (int i = 0; i < tweeners.Length; i++)
		{
			tweeners[i].Reset();	
		}
	
		base.Close ();
	}
	#endregion

	#region onClick Handlers
	
	public void BackClicked()
	{
		State.BackToMenu();
	}
	
	#endregion
}
