/*
 * Enables the SuperMagnet for the power-up's Duration and hides the power-up's sprite. When the
 * base wait ends, it plays a shrink sound and deactivates.
 */
using UnityEngine;
using System.Collections;

public class SuperMagnetPowerUp : PowerUpBase
{
	public AudioClip ShrinkSound;
	
	private SuperMagnet _superMagnet;
	private SSESprite _sprite;

	protected override void Start ()
	{
		base.Start ();
		_superMagnet = (SuperMagnet)FindObjectOfType(typeof(SuperMagnet));
		_sprite = GetComponent<SSESprite>();
	}
	
	protected override void OnPickUp(Collider other)
	{
		base.OnPickUp(other);
		// This runs after base.OnPickUp has already started the duration coroutine.
		SingletonMonobehaviour<AchievementManager>.Instance.Super_Size_Me();
	}

    protected override IEnumerator WaitPowerUpDuration()
	{		
		_superMagnet.Enable(Duration);
		_sprite.IsVisible = false;

		yield return StartCoroutine(base.WaitPowerUpDuration());

		SingletonMonobehaviour<AudioManager>.Instance.PlayFX(ShrinkSound);
		_localGameObject.SetActive(false);
	}

}
