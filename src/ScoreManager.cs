/*
 * Keeps per-run scoring: a score with stacked multipliers, the orbs and diamonds found in the
 * level, a run timer, and a diamond wallet saved in preferences under "Wallet". Callers subscribe
 * to its Action fields to hear about changes. Reset clears the run state and also drops every
 * subscriber, so listeners must subscribe again after it. After each scene load it caches every
 * Level in the loaded scenes except the first start level, and GetGameProgress adds up their saved
 * progress.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ScoreManager : SingletonMonobehaviour<ScoreManager>
{
	public System.Action<int> ScoreChanged;
	public System.Action<int> MultiplierAdded;
	public System.Action<int> MultiplierRemoved;
	public System.Action<CollectablePickup> OrbAdded;
	public System.Action<int,int> WalletChanged;

	private float _currentTime;
	private bool _isTimerRunning;
	private int _score;
	private int _diamondsFoundInLevel;
	private int _diamondsInWallet;
	private List<int> _multipliers = new List<int>();
	private List<OrbId> _foundOrbs = new List<OrbId>();
	private Level[] allLevels;
	
	protected override void Awake()
	{
		base.Awake();
		// Marking the root keeps this object alive across scenes, so the sceneLoaded subscription
		// stays active until OnDestroy removes it.
		DontDestroyOnLoad(transform.root);
		RetrieveWallet();

		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
	}

	private void Start()
	{
		// Fills the level cache for the scene that is open at start; OnSceneLoaded does not use
		// its arguments.
		OnSceneLoaded(new Scene(), LoadSceneMode.Single);
	}

	private void Update()
	{
		if(_isTimerRunning)
		{
			_currentTime += Time.deltaTime;
		}
	}	
	
	protected override void OnDestroy() 
	{
		base.OnDestroy();

		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	public void Reset()
	{
		_multipliers.Clear();
		_foundOrbs.Clear();
		_diamondsFoundInLevel = 0;
		_score = 0;

		// Subscribers are cleared along with the values, while the wallet and timer are kept.
		ScoreChanged = null;
		MultiplierAdded = null;
		MultiplierRemoved = null;
		OrbAdded = null;
		WalletChanged = null;
	}
	
	public void AddMultiplier(int multiplier)
	{
		_multipliers.Add(multiplier);

		if(MultiplierAdded != null)
		{
			MultiplierAdded(multiplier);
		}
	}
	
	public void RemoveMultiplier(int multiplier)
	{
		// Listeners are told before the value leaves the list. Remove drops only the first match,
		// so a multiplier added twice must be removed twice.
		if(MultiplierRemoved != null)
		{
			MultiplierRemoved(multiplier);
		}
		_multipliers.Remove(multiplier);
	}
	
	public void AddPoints(int points)
	{
		AddPoints(points, true);
	}

	public void AddPoints(int points, bool affectedByMultiplier)
	{
		// Each active multiplier adds its own product instead of the multipliers being combined:
		// 10 points with multipliers 2 and 3 adds 20 + 30 = 50. With no multipliers, or when
		// affectedByMultiplier is false, the raw points are added.
		if(_multipliers.Count > 0 && affectedByMultiplier)
		{
			for(int i = 0; i < _multipliers.Count; i++)
			{
				Score += points * _multipliers[i];
			}
		}
		else
		{
			Score += points;
		}

		if(ScoreChanged != null)
		{
			ScoreChanged(Score);
		}
	}
	
	public void AddOrb(CollectablePickup orb)
	{
		_foundOrbs.Add(orb.Id);
		
		if(OrbAdded != null)
		{
			OrbAdded(orb);
		}
	}
	
	public void AddDiamond()
	{
		DiamondsFoundInLevel += 1;
	}

	public void AddDiamondsToWallet(int amount)
	{
		DiamondsInWallet += amount;
		SaveWallet();
	}

	/// <summary>
	/// Returns false and leaves the wallet untouched when the balance is too low; an amount equal
	/// to the balance is allowed and leaves 0.
	/// </summary>
	public bool RemoveDiamondsFromWallet(int amount)
	{
		if(DiamondsInWallet >= amount)
		{
			DiamondsInWallet -= amount;
			SaveWallet();
			return true;
		}

		return false;
	}

	private void SaveWallet()
	{
		RejectedPrefs.SetInt("Wallet", _diamondsInWallet);
	}

	private void RetrieveWallet()
	{
		_diamondsInWallet = RejectedPrefs.GetInt("Wallet", 0);
	}

	public float CurrentTime
	{
		get
		{
			// Cuts the value to hundredths without rounding, so 12.3478 reads as 12.34; the stored
			// field keeps full precision.
			return (int)(_currentTime * 100.0f) / 100.0f;
		}
		set
		{
			_currentTime = value;
		}
	}

	public void StartTimer()
	{
		_isTimerRunning = true;
	}

	public void StopTimer()
	{
		_isTimerRunning = false;
	}
	
	public void ResetTimer()
	{
		_isTimerRunning = false;
		_currentTime = 0.0f;
	}

	public bool HasOrbBeenFound(OrbId orb)
	{
		return _foundOrbs.Contains(orb);
	}

	public int Score
	{
		get
		{
			return _score;
		}
		private set
		{
			_score = value;
		}
	}

	public OrbId[] FoundOrbs
	{
		get
		{
			return _foundOrbs.ToArray();
		}
	}

	public int DiamondsFoundInLevel
	{
		get
		{
			return _diamondsFoundInLevel;
		}
		private set
		{
			_diamondsFoundInLevel = value;
		}
	}

	public int DiamondsInWallet
	{
		get
		{
			return _diamondsInWallet;
		}
		// Listeners get both the old and the new balance; saving to preferences is left to the
		// public wallet methods.
		private set
		{
			int oldAmount = _diamondsInWallet;

			_diamondsInWallet= value;

			if(WalletChanged != null)
			{
				WalletChanged(oldAmount, _diamondsInWallet);
			}
		}
	}

	private void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
	{
		// Only the first level flagged IsStartLevel is removed; any later start levels stay in the
		// cache.
		List<Level> levelList = new List<Level>(FindObjectsOfType(typeof(Level)) as Level[]);
		int startLevel= -1;

		for(int i = 0; i < levelList.Count; i++)
		{
			if(levelList[i].IsStartLevel)
			{
				startLevel = i;
				break;
			}
		}
		
		if(startLevel > -1)
		{
			levelList.RemoveAt(startLevel);
		}
		allLevels = levelList.ToArray();
	}

	public void GetGameProgress(out int levelsCompleted, out int levelsTotal, out int orbsCollected, out int orbsTotal, out int bonusLevelsUnlocked, out int bonusLevelsTotal, out int combinedHighscores, out float combinedBestTimes, out int allTimeScore)
	{
		levelsCompleted = levelsTotal = allTimeScore = orbsCollected = orbsTotal = bonusLevelsUnlocked = combinedHighscores = bonusLevelsTotal = 0;
		combinedBestTimes = 0.0f;
		bool allLevelsHaveBeenPlayed = true;

		levelsTotal = allLevels.Length;

		for(int i = 0; i < allLevels.Length; i++)
		{
			if(allLevels[i].IsBonusLevel)
			{
				bonusLevelsTotal += 1;
				if(allLevels[i].HasBeenUnlocked)
				{
					bonusLevelsUnlocked += 1;
				}
			}

			if(allLevels[i].HasBeenCompleted)
			{
				levelsCompleted += 1;
			}

			if(allLevels[i].HasOrbs)
			{
				orbsCollected += allLevels[i].OrbsFound.Length;
				// Every level with orbs adds three to the total, whatever OrbsFound holds.
				orbsTotal += 3;
			}

			// A negative BestTime marks an unplayed level; a single one sets the combined time to
			// -1 instead of returning a partial sum.
			if(allLevels[i].BestTime < 0.0f)
			{
				allLevelsHaveBeenPlayed = false;
			}

			combinedBestTimes += allLevels[i].BestTime;
			combinedHighscores += allLevels[i].Highscore;
			allTimeScore += allLevels[i].AllTimeScore;
		}

		if(!allLevelsHaveBeenPlayed)
		{
			combinedBestTimes = -1.0f;
		}
	}

	/// <summary>
	/// Formats as m:ss.t, where the digit after the dot is tenths: 75.46 gives 1 minute, 15 seconds
	/// and 4 tenths, which is "1:15.4". Minutes are never rolled into hours.
	/// </summary>
	public static string TimeToText(float timeInSeconds)
	{
		int minutes = Mathf.FloorToInt(timeInSeconds / 60.0f);
		int seconds = Mathf.FloorToInt(timeInSeconds % 60.0f);
		int milliseconds = (int)((timeInSeconds % 1.0f) * 10.0f);
		return minutes + ":" + (seconds < 10 ? "0" + seconds : string.Empty + seconds) + "." + milliseconds;
	}
}
