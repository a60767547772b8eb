/*
 * Restores and saves three level references: the last played adventure level, the last played time
 * attack level and the last unlocked level. Each is saved as the level's scene name in
 * preferences, and on Awake the saved names are matched against the Level components under this
 * object. It also turns a dotted index path such as "2.3." into a level by walking ChildLevels
 * from Comic, and can then switch to that level's left or right bonus.
 */
using UnityEngine;
using System;

public class LevelSelectManager : SingletonMonobehaviour<LevelSelectManager> 
{
	public Level Comic;

	private Level _lastPlayedAdventureLevel;
	private Level _lastPlayedTimeAttackLevel;
	private Level _lastUnlockedLevel;

	private const string KEY_LAST_PLAYED_ADVENTURE_LEVEL = "Last_Played_Adventure_Level";
	private const string KEY_LAST_PLAYED_TIMEATTACK_LEVEL = "Last_Played_TimeAttack_Level";
	private const string KEY_LAST_UNLOCKED_LEVEL = "Last_Unlocked_Level";
	protected override void Awake()
	{
		base.Awake();

		// A missing key comes back as an empty string, which the checks below treat as nothing
		// saved, so the matching field stays null.
		string adventureLevel = RejectedPrefs.GetString(KEY_LAST_PLAYED_ADVENTURE_LEVEL, string.Empty);
		string timeAttackLevel = RejectedPrefs.GetString(KEY_LAST_PLAYED_TIMEATTACK_LEVEL, string.Empty);
		string lastLevel = RejectedPrefs.GetString(KEY_LAST_UNLOCKED_LEVEL, string.Empty);

		bool hasAdventureLevel = !string.IsNullOrEmpty(adventureLevel);
		bool hasTimeAttackLevel = !string.IsNullOrEmpty(timeAttackLevel);
		bool hasLastLevel = !string.IsNullOrEmpty(lastLevel);

		
		// Only levels in this object's hierarchy are searched; if several share a saved scene
		// name, the last one in the array wins.
		Level[] levels = GetComponentsInChildren<Level>();

		for(int i = 0; i < levels.Length; i++)
		{
			if(hasAdventureLevel && levels[i].SceneName == adventureLevel)
			{
				_lastPlayedAdventureLevel = levels[i];
			}
			if(hasTimeAttackLevel && levels[i].SceneName == timeAttackLevel)
			{
				_lastPlayedTimeAttackLevel = levels[i];
			}
			if(hasLastLevel && levels[i].SceneName == lastLevel)
			{
				_lastUnlockedLevel = levels[i];
			}
		}
	}

	public Level LastPlayedAdventureLevel
	{
		get
		{
			return _lastPlayedAdventureLevel;
		}
		set
		{
			_lastPlayedAdventureLevel = value;
			// The value must not be null, since its SceneName is read and stored right away.
			RejectedPrefs.SetString(KEY_LAST_PLAYED_ADVENTURE_LEVEL, _lastPlayedAdventureLevel.SceneName);
		}
	}

	public Level LastPlayedTimeAttackLevel
	{
		get
		{
			return _lastPlayedTimeAttackLevel;
		}
		set
		{
			_lastPlayedTimeAttackLevel = value;
			RejectedPrefs.SetString(KEY_LAST_PLAYED_TIMEATTACK_LEVEL, _lastPlayedTimeAttackLevel.SceneName);
		}
	}	

	public Level LastUnlockedLevel
	{
		get
		{
			return _lastUnlockedLevel;
		}
		set
		{
			_lastUnlockedLevel = value;
			RejectedPrefs.SetString(KEY_LAST_UNLOCKED_LEVEL, _lastUnlockedLevel.SceneName);
		}
	}

	/// <summary>
	/// Builds a dotted path from the indices, so {2, 3} becomes "2.3.", and passes it to the string
	/// overload; the split there drops the trailing dot.
	/// </summary>
	public Level GetLevel(int[] index, LevelType type) 
	{
		string indexstring = string.Empty;

		for(int i = 0; i < index.Length; i++) 
		{
			indexstring += index[i] + ".";
		}

		return GetLevel(indexstring, type);
	}

	public Level GetLevel(string index, LevelType type)
	{
		string[] indices = index.Split(new string[]{"."}, StringSplitOptions.RemoveEmptyEntries);

		Level l = Comic;
		for(int i = 0; i < indices.Length; i++)
		{
			// Path entries are 1-based, so "2" selects ChildLevels[1]. An entry of 0 gives j = -1,
			// which is skipped and keeps the current level. An index past the end is logged and
			// skipped, so the walk goes on from the last valid level. A non-numeric entry makes
			// int.Parse throw.
			int j = int.Parse(indices[i]) - 1;
			if(j > -1)
			{
				if(j < 0 || j+1 > l.ChildLevels.Length)
				{
					Debug.LogError("Cannot find level " + index);
					continue;
				}
				l = l.ChildLevels[j];
			}
		}

		// Bonus types replace the found level with its bonus, which may be null; any other value
		// is treated as Normal.
		switch(type)
		{
			default:
			case LevelType.Normal:
				break;
			case LevelType.LeftBonus:
				l = l.LeftBonus;
				break;
			case LevelType.RightBonus:
				l = l.RightBonus;
				break;
		}
		
		if(l == null)
		{
			Debug.LogError("Cannot find level for " + index);
		}

		return l;
	}
}
