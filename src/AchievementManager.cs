/*
 * Tracks the player's gameplay counters and turns them into achievement progress, forwarding every
 * progress value, leaderboard call and UI request to one IPlatformAchievements object created in
 * Awake. Each counting method raises StatChangedEvent with the old and new count, increments its
 * counter, then reports count divided by a fixed target as normalised progress. Load fills the
 * counters and the set of distinct crash types from RejectedPrefs in Awake, and Save writes them
 * back on every scene load and on destroy. The object survives scene changes, and each unlocked
 * achievement plays AchievementSound through AudioManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class AchievementManager : SingletonMonobehaviour<AchievementManager>
{
	/// <summary>
	/// Identifies which counter changed in StatChangedEvent; the last value, EnergyGained, is
	/// raised by RedBull.
	/// </summary>
	public enum StatType { MagnetsCollected, TimesDied, DiamondsCollected, BumpersHit, CannonsUsed, PuzzlesSolved, EnergyGained}
	public delegate void StatChanged(StatType stat, int oldValue, int newValue);
	public event StatChanged StatChangedEvent;
	/// <summary>
	/// The null check means a stat change with no subscribers does nothing instead of throwing a
	/// NullReferenceException.
	/// </summary>
	private void FireStatChangedEvent(StatType stat, int oldValue, int newValue)
	{
		if (StatChangedEvent != null)
		{
			StatChangedEvent(stat, oldValue, newValue);
		}
	}

	private IPlatformAchievements _platform;

	[SerializeField]
	private AudioClip AchievementSound;

	private const string crashKey = "crashCounter";
	/// <summary>
	/// Holds each distinct crash type seen so far. Dumb_Ways_To_Die adds a type at most once, so
	/// Count is the number of different ways the player has died.
	/// </summary>
	private List<CrashType> crashCounter = new List<CrashType>(3);

	private int magnetCounter = 0;
	private const string magnetKey = "magnetCounter";

	private int deadCounter = 0;
	private const string deadKey = "deadCounter";

	private int diamondCounter = 0;
	private const string diamondKey = "diamondCounter";

	private int bumperCounter = 0;
	private const string bumperKey = "bumperCounter";

	private int cannonCounter = 0;
	private const string cannonKey = "cannonCounter";

	private int puzzleCounter = 0;
	private const string puzzleKey = "puzzleCounter";

	private int redbullCounter = 0;
	private const string redbullKey = "redbullCounter";

	protected override void Awake()
	{
		base.Awake ();

		// _platform is assigned nowhere else in the class, so the platform object is created here
		// on the first Awake.
		if(_platform == null)
		{
			_platform = new GooglePlayGamesAchievements();
		}

		if(_platform != null)
		{
			_platform.AchievementUnlockedEvent += OnAchievementUnlockedEvent;
		}

		// Keeps the manager and its counters alive across scenes. OnSceneLoaded then saves the
		// counters at each scene load.
		DontDestroyOnLoad (this.transform);

		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;

		// Load runs after the platform is set up and replaces the zero-initialised counters with
		// the stored values.
		Load();
	}

	protected void OnApplicationPause(bool isPaused) 
	{
		if(_platform != null)
		{
			_platform.OnApplicationPause(isPaused);
		}
	}

	private void OnAchievementUnlockedEvent(AchievementType achievement)
	{

		SingletonMonobehaviour<AudioManager>.Instance.PlayFX(AchievementSound);
	}
	
	protected override void OnDestroy()
	{
		// Writes the counters one last time before the event handlers are removed.
		Save();

		if(_platform != null)
		{
			_platform.AchievementUnlockedEvent -= OnAchievementUnlockedEvent;
        }

		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;

		base.OnDestroy ();
	}

	private void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
	{
		Save();
	}

	public void ShowAchievements()
	{
		if(_platform != null)
		{
			_platform.ShowAchievements();
		}
	}

	public void ShowLeaderboards()
	{
		if(_platform != null)
		{
			_platform.ShowLeaderboards();
        }
	}

	public void ShowLeaderboard(LeaderboardId id)
	{
		if(_platform != null)
		{
			_platform.ShowLeaderboard(id);
		}
	}
	
	public void SubmitScore(LeaderboardId leaderboard, int score)
	{
		if(_platform != null)
		{
			_platform.SubmitScore(leaderboard, score);
		}
	}

	public void SubmitTime(LeaderboardId leaderboard, float seconds)
	{
		if(_platform != null)
		{
			_platform.SubmitTime(leaderboard, seconds);
		}
	}

	public void ResetAchievements()
	{
		if(_platform != null)
		{
			_platform.Reset();
		}
	}
	
	/// <summary>
	/// Unlocking reports full progress (1.0) through the same path that counted achievements use.
	/// </summary>
	private void UnlockAchievement(AchievementType id)
	{
		SetAchievementProgress(id, 1.0f);
	}

	private void SetAchievementProgress(AchievementType achievement, float normalisedProgress)
	{
		if(_platform != null)
		{
			_platform.SetAchievementProgress(achievement, normalisedProgress);
		}
	}

#region Achievements
	public void Galaxy_Completed(float progress)
	{
		SetAchievementProgress(AchievementType.Completed_Adventure_At_100_Percent, progress);
	}

	public void Skipped_The_Comic()
	{
		UnlockAchievement(AchievementType.Skipped_The_Comic);
	}

	public void Watched_The_Credits()
	{
		UnlockAchievement(AchievementType.Watched_The_Credits);
	}

	public void Turned_Off_The_Music ()
	{
		UnlockAchievement(AchievementType.Turned_Off_The_Music);
	}

	public void All_Levels_Completed(float progress)
	{
		SetAchievementProgress(AchievementType.Finished_All_Levels, progress);
	}

	public void All_Locks_Unlocked ()
	{
		// On slow devices the scene scan is skipped and no progress is reported.
		if(Multiplatform.Current.IsSlowDevice == false)
		{
			LevelLock[] locks = FindObjectsOfType(typeof(LevelLock)) as LevelLock[];
			// Progress is the share of all LevelLock objects in the loaded scene that are
			// unlocked. For example, 3 unlocked out of 12 locks gives 0.25.
			int unlocked = 0;
			for (int i = 0; i < locks.Length; i++) 
			{
				if(locks[i].LevelToUnlock.Level.HasBeenUnlocked)
				{
					unlocked++;
				}
			}
		
			// caclulate progress 0..1
			float progress = ((float) unlocked) / ((float) locks.Length);

			// SetAchievementProgress
			SetAchievementProgress(AchievementType.Unlock_All_Locks_On_The_Map, progress);
		}
	}

	public void All_Orbs_Found (float progress)
	{
		SetAchievementProgress(AchievementType.Pickup_All_Orbs_In_All_Levels, progress);
	}

	public void The_Curious_One ()
	{
		UnlockAchievement(AchievementType.Unlock_A_Lock_For_The_First_Time);
	}

	public void Dumb_Ways_To_Die(CrashType type)
	{
		// When you die in 3 different ways
		// SetProgres((number of different deaths)/3)

		if(!crashCounter.Contains(type))
			crashCounter.Add(type);

		// Example: after crashes of two distinct types, Count is 2 and progress is 2 / 3.0 ≈ 0.67.
		// Repeating a type already in the list leaves the progress unchanged.
		SetAchievementProgress(AchievementType.Die_In_3_Different_Ways, crashCounter.Count / 3.0f); 
	}

	public void Super_Size_Me()
	{
		// When you pickup magnet 10 times
		// SetProgress(number of magnet pickups / 10)

		FireStatChangedEvent(StatType.MagnetsCollected, magnetCounter, magnetCounter + 1);

		// The event fires before the increment with (count, count + 1), so listeners see the new
		// value before any progress is sent.
		magnetCounter++;

		// Example: the 7th magnet pickup makes magnetCounter 7 and reports 7 / 10.0 = 0.7.
		SetAchievementProgress(AchievementType.Pickup_Magnet_10_Times, magnetCounter / 10.0f); 
	}

	public void Found_All_Bonus_Levels(float progress)
	{
		SetAchievementProgress(AchievementType.Found_All_Bonus_Levels, progress);
	}

	public void Grimms_Friend()
	{
		// When you die 100 times
		// SetProgress((number of times died) / 100)

		FireStatChangedEvent(StatType.TimesDied, deadCounter, deadCounter + 1);

		deadCounter++;

		// Example: 25 deaths report 0.25.
		SetAchievementProgress(AchievementType.Die_100_Times, deadCounter / 100.0f);
	}

	public void Diamond_Collector()
	{
		// On diamond pickup
		// SetProgress((number of diamond pickups)/5000)

		FireStatChangedEvent(StatType.DiamondsCollected, diamondCounter, diamondCounter + 1);

		diamondCounter++;

		// One counter feeds four tiers. At 8 diamonds these report 0.8, 0.08, 0.008 and 0.0016.
		SetAchievementProgress(AchievementType.Pickup_Diamond_10_Times, diamondCounter / 10.0f);
		SetAchievementProgress(AchievementType.Pickup_Diamond_100_Times, diamondCounter / 100.0f);
		SetAchievementProgress(AchievementType.Pickup_Diamond_1000_Times, diamondCounter / 1000.0f);
		SetAchievementProgress(AchievementType.Pickup_Diamond_5000_Times, diamondCounter / 5000.0f);
	}

	public void Bouncy_Bouncy()
	{
		// On bumper planet hit
		// SetProgress((number of bumper planet hit)/100)


		FireStatChangedEvent(StatType.BumpersHit, bumperCounter, bumperCounter + 1);

		bumperCounter++;

		SetAchievementProgress(AchievementType.Use_Bumper_Planet_100_Times, bumperCounter / 100.0f);
	}

	public void CannonFodder()
	{
		// On cannon pickup
		// SetProgress((number of cannon pickups)/200)

		FireStatChangedEvent(StatType.CannonsUsed, cannonCounter, cannonCounter + 1);

		cannonCounter++;

		SetAchievementProgress(AchievementType.Shoot_Cannon_200_Times, cannonCounter / 200.0f);
	}

	public void That_Puzzles_Me()
	{
		// On puzzle solved
		// SetProgress((number of puzzles solved)/50)

		FireStatChangedEvent(StatType.PuzzlesSolved, puzzleCounter, puzzleCounter + 1);

		puzzleCounter++;

		SetAchievementProgress(AchievementType.Complete_Puzzle_Planet_50_Times, puzzleCounter / 50.0f);
	}

	public void RedBull()
	{
		// On redbull pickup
		// SetProgress((number of redbull pickups)/250)

		FireStatChangedEvent(StatType.EnergyGained, redbullCounter, redbullCounter + 1);

		redbullCounter++;

		SetAchievementProgress(AchievementType.Use_Energy_Planet_250_Times, redbullCounter / 250.0f);
	}

	private void Save()
	{
		string temp = string.Empty;
		for (int i = 0; i < crashCounter.Count; i++) 
		{
			// Stores the crash types as their int values, each followed by a comma; for example,
			// types 0 and 2 become "0,2,".
			temp += ((int)crashCounter[i])+",";
		}
		RejectedPrefs.SetString (crashKey, temp);

		RejectedPrefs.SetInt (magnetKey, magnetCounter);

		RejectedPrefs.SetInt (deadKey, deadCounter);

		RejectedPrefs.SetInt (diamondKey, diamondCounter);

		RejectedPrefs.SetInt (bumperKey, bumperCounter);

		RejectedPrefs.SetInt (cannonKey, cannonCounter);

		RejectedPrefs.SetInt (puzzleKey, puzzleCounter);

		RejectedPrefs.SetInt (redbullKey, redbullCounter);
	}

	private void Load(){
		try{
			// Because the list is cleared first, a parse failure part-way through leaves only the
			// types parsed before it.
			crashCounter.Clear();

			string values = RejectedPrefs.GetString(crashKey);
			// RemoveEmptyEntries drops the empty piece after the trailing comma that Save writes.
			// An empty stored string yields no types.
			string[] arr = values.Split (new string[]{","}, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < arr.Length; i++) 
			{
				crashCounter.Add((CrashType)(int.Parse(arr[i])));
			}
		} catch (System.Exception ex){
			Debug.LogError("Error while loading achievement status for CrashTypes. "+ex);
		}
		
		// These reads sit outside the try block, so the integer counters still load when the crash
		// list fails to parse.
		magnetCounter = RejectedPrefs.GetInt (magnetKey);
		
		deadCounter = RejectedPrefs.GetInt (deadKey);
		
		diamondCounter = RejectedPrefs.GetInt (diamondKey);
		
		bumperCounter = RejectedPrefs.GetInt (bumperKey);
		
		cannonCounter = RejectedPrefs.GetInt (cannonKey);
		
		puzzleCounter = RejectedPrefs.GetInt (puzzleKey);
		
		redbullCounter = RejectedPrefs.GetInt (redbullKey);
	}
#endregion //Achievements
}
