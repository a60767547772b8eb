using UnityEngine;

/// <summary>
/// The pilot: one animation per mood, only the chosen one shown and playing.
/// </summary>
public class Character : SingletonMonobehaviour<Character>
{
	public SSESpriteAnimation Idle;
	public SSESpriteAnimation FlyingHappy;
	public SSESpriteAnimation MagnetActive;
	public SSESpriteAnimation CrashingScream;
	public SSESpriteAnimation Crying;

	void Start()
	{
		Change(Mood.Idle);
	}

	public void Change(Mood mood)
	{
		SSESpriteAnimation[] all = new SSESpriteAnimation[] { Idle, FlyingHappy, MagnetActive, CrashingScream, Crying };
		SSESpriteAnimation chosen = all[(int)mood];

		for (int i = 0; i < all.Length; i++)
		{
			if (all[i] != chosen)
			{
				all[i].Stop();
				all[i].gameObject.SetActive(false);
			}
		}

		chosen.gameObject.SetActive(true);
		chosen.Play(WrapMode.Loop);
	}
}
