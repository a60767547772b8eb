/*
 * Picks the sprite for the current game mode, with adventure as the fallback for any other mode,
 * and resizes it to its pixel size.
 */
using UnityEngine;

public class GameModeSprite : MonoBehaviour
{
	public string AdventureSprite;

	public string TimeAttackSprite;

	private UISprite localSprite;

	private void Start()
	{
		localSprite = GetComponent<UISprite>();
		switch (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode)
		{
		case GameMode.Adventure:
		default:
			localSprite.spriteName = AdventureSprite;
			break;
		case GameMode.TimeAttack:
			localSprite.spriteName = TimeAttackSprite;
			break;
		}
		localSprite.MakePixelPerfect();
	}
}
