/*
 * Fills one row of a level list with the level's name, best score or best time, and orb
 * checkboxes. Locked levels show question marks, bonus levels carry no number prefix, and orbs
 * show only in adventure for levels that have them.
 */
using UnityEngine;

public class LevelScoreRow : MonoBehaviour
{
	public UILabel LevelName;

	public UILabel ScorePrefix;

	public UILabel BestScore;

	public UICodeCheckbox Orb1;

	public UICodeCheckbox Orb2;

	public UICodeCheckbox Orb3;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void LoadFor(Level l, string cachedFullName)
	{
		switch (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode)
		{
		case GameMode.Adventure:
		default:
			ScorePrefix.text = "BEST SCORE:";
			break;
		case GameMode.TimeAttack:
			ScorePrefix.text = "BEST TIME:";
			break;
		}
		if (l.HasBeenUnlocked)
		{
			if (l.IsBonusLevel)
			{
				LevelName.text = l.Name;
			}
			else
			{
				// With a cached name of "2-3" the row reads "2-3. " followed by the level name.
				LevelName.text = cachedFullName + ". " + l.Name;
			}
			switch (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode)
			{
			case GameMode.Adventure:
			default:
				BestScore.text = l.Highscore + string.Empty;
				break;
			case GameMode.TimeAttack:
				// A best time of zero or below counts as unset.
				if (Mathf.Approximately(0f, l.BestTime) || l.BestTime < 0f)
				{
					BestScore.text = "NOT SET";
				}
				else
				{
					BestScore.text = ScoreManager.TimeToText(l.BestTime);
				}
				break;
			}
		}
		else
		{
			if (l.IsBonusLevel)
			{
				LevelName.text = "???";
			}
			else
			{
				LevelName.text = cachedFullName + ". ???";
			}
			BestScore.text = "???";
		}
		if (l.HasOrbs && SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.Adventure)
		{
			Orb1.SetState(l.HasOrbBeenFound(OrbId.First));
			Orb2.SetState(l.HasOrbBeenFound(OrbId.Second));
			Orb3.SetState(l.HasOrbBeenFound(OrbId.Third));
		}
		else
		{
			Orb1.Hide();
			Orb2.Hide();
			Orb3.Hide();
		}
	}
}
