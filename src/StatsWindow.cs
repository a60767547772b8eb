/*
 * Builds and shows the level stats list. Start fills the grid once from the comic's level tree and
 * then closes the window; Open plays the tweens forward, enables the click fence, shows the
 * leaderboard button only where the platform supports it and repositions the grid; Close scrolls
 * the panel back, disables the fence, plays the tweens back and hides the button after half a
 * second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StatsWindow : MonoBehaviour
{
	public LevelSelectState State;
	public GameObject LevelScoreRowPrefab;
	public GameObject BonusLevelScoreRowPrefab;
	
	public UIGrid StatsGrid;
	
	public UILabel TotalHighscore;
	public GameObject TotalHighscoreParent;

	public GameObject GameCenterButton;
	public Collider ClickFenceCollider;
	public UITweener[] TweensToPlayOnOpen;
	
	public UIPanel GridPanel;

	private bool _hasStatsWindowBeenLoaded;

	void Start ()
	{
		InitStatsWindow();
		Close();
	}
	
	#region Refactor
	
	public void Open()
	{		
		// A close's pending hide of the button is dropped.
		StopAllCoroutines();
		for (int i = 0; i < TweensToPlayOnOpen.Length; i++)
		{
			TweensToPlayOnOpen[i].Play(true);
		}
		
		ClickFenceCollider.enabled = true;
		GameCenterButton.SetActive(Multiplatform.Current.HasAchievementAndLeaderboardSupport);
		StatsGrid.Reposition();
	}
	
	public void Close()
	{
		GridPanel.transform.localPosition = Vector3.zero;
		
		ClickFenceCollider.enabled = false;
		for (int i = 0; i < TweensToPlayOnOpen.Length; i++)
		{
			TweensToPlayOnOpen[i].Play(false);
		}
		
		// The button is hidden only after the 0.5 s tweens back out; an Open before then stops
		// this coroutine.
		StartCoroutine(WaitAndDisable(0.5f, GameCenterButton));
	}
	
	#endregion
	
	private void InitStatsWindow()
	{		
		// Guard so rows are added only once per instance, even if called again.
		if (_hasStatsWindowBeenLoaded)
		{
			return;
		}
		
		for (int i = 0; i < SingletonMonobehaviour<LevelSelectManager>.Instance.Comic.ChildLevels.Length; i++)
		{
			RecursiveAddLevels(SingletonMonobehaviour<LevelSelectManager>.Instance.Comic.ChildLevels[i]);
		}
		StatsGrid.Reposition();
		
		_hasStatsWindowBeenLoaded = true;
	}

	/// <summary>
	/// Walks the tree depth-first; each non-bonus level adds its own row followed by its left and
	/// right bonus rows, so bonus rows sit right after their level. A bonus level met as a child
	/// adds no row, but its children are still visited.
	/// </summary>
	private void RecursiveAddLevels(Level l)
	{
		// the LevelScoreRow to display also shows the bonuslevels score so..
		if (l.IsBonusLevel == false)
		{
			AddLevelToStatsWindow(l);
			 
			if (l.LeftBonus != null)
			{
				AddLevelToStatsWindow(l.LeftBonus);
			}
			
			if (l.RightBonus != null)
			{
				AddLevelToStatsWindow(l.RightBonus);
			}

		}
		
		// sadly we can't break it off here
		for (int i = 0; i < l.ChildLevels.Length; i++)
		{
			RecursiveAddLevels(l.ChildLevels[i]);
		}
	}
	
	private void AddLevelToStatsWindow(Level l)
	{
		GameObject go;
		if (l.IsBonusLevel)
		{
			go = Instantiate(BonusLevelScoreRowPrefab) as GameObject;
		}
		else
		{
			go = Instantiate(LevelScoreRowPrefab) as GameObject;
		}
		
		string fullIndex = l.FullIndex;
		go.name = fullIndex+" "+l.Name;
		// Rows go under the grid with unit scale and zero position; the grid's Reposition later
		// lays them out.
		go.transform.parent = StatsGrid.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		
		
		go.GetComponent<LevelScoreRow>().LoadFor(l, fullIndex);
	}

	private IEnumerator WaitAndDisable(float duration, GameObject go)
	{
		yield return new WaitForSeconds(duration);
		go.SetActive(false);
	yield break;
	}
}
