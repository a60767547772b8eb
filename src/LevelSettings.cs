using UnityEngine;

/// <summary>
/// Per-scene settings read through the singleton instance.
/// </summary>
public class LevelSettings : SingletonMonobehaviour<LevelSettings> {

	// used to change music on a per level basis
	public AudioClip MusicClip;
	public int MusicStartPositionInSeconds;

	public Level CurrentLevel;

	// used to remove the ability to use your magnet and atmospheres in the tutorial.
	public bool IsTutorial = false;

	public bool EnergyEnabled = true;

	public LeaderboardId TimeAttackLeaderboard;

	// Use this for initialization
	void Start () {
	}
}
