/*
 * Options screen: Init collects and disables all child tweeners, Open plays them forward after the
 * base open, Close resets them before the base close, and the click handlers and SetVersion
 * forward to OptionsState or the version label.
 */
using UnityEngine;

public class OptionsView : GUIView
{
	public OptionsState State;
	
	public UILabel VersionLabel;
	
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
			// Reset runs before base.Close, so the next Open plays each tweener from its start.
			tweeners[i].Reset();	
		}
	
		base.Close ();
	}
	#endregion

	#region onClick Handlers

	public void RestorePurchasesClicked()
	{	
		State.RestorePurchases();
	}
	
	public void CreditsClicked()
	{
		State.OpenCredits();
	}
	
	public void BackClicked()
	{
		State.BackToMenu();
	}
	
	public void DeleteAllClicked()
	{
		State.DeleteAllProgress();
	}
	
	public void SetVersion(string number)
	{
		VersionLabel.text = number;
	}	
	
	#endregion
}
