/*
 * Shows the level-name intro and tells AdventureStartState when it ends. Open sets the name in
 * upper case, resets and plays the background and name tweens, and starts ShowIntro, which counts
 * the shared time field up to the name tween's duration before calling State.OnLevelNameDone.
 * SkipIntro sets time to that duration so the loop ends on its next frame. Close stops the
 * coroutine so the callback cannot fire after the view has closed.
 */
using System.Collections;
using UnityEngine;


public class AdventureStartView : GUIView
{
	public AdventureStartState State;
	public UILabel LevelNameLabel;
	public UITweener LevelNameTween;
	public UITweener BGTween;
	[SerializeField] private UITweener[] _levelNameAlphaTweens;
	
	private float time;
	
	public override void Open (State oldState)
	{
		base.Open(oldState);		
		this.LevelNameLabel.text = LevelSettings.Instance.CurrentLevel.Name.ToUpperInvariant();
		this.BGTween.Reset();
		this.LevelNameTween.Reset();
		this.StartCoroutine(this.ShowIntro());

		for(int index = 0; index < this._levelNameAlphaTweens.Length; index++)
		{
			this._levelNameAlphaTweens[index].Play(true);
		}
	}
	
	
	IEnumerator ShowIntro()
	{
		this.BGTween.Play(true);
		this.LevelNameTween.Play(true);
		
		this.time = 0f;
		while (this.time < this.LevelNameTween.duration)
		{
			this.time += Time.deltaTime;
			yield return null;
		}
		
		this.State.OnLevelNameDone();
	}
	
	public void SkipIntro()
	{
		this.time = this.LevelNameTween.duration;
	}
	
	public override void Close (State newState)
	{
		this.StopAllCoroutines();		
		base.Close(newState);
	}
}
