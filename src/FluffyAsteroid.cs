using UnityEngine;
using System.Collections;

/// <summary>
/// Soft asteroid that bounces the craft off it once, and not again until AllowBouncingAgain.
/// </summary>
public class FluffyAsteroid : PlanetBase
{
	public Animation Shake;
	public AudioClip Bounce_Hit;

	private static bool _canBounce = true;

	public static void AllowBouncingAgain()
	{
		_canBounce = true;
	}

	protected override void Start()
	{
		base.Start();
		tag = "NonCollidable";
	}

	protected override void OnTriggerEnter(Collider other)
	{
		base.OnTriggerEnter(other);

		if (other.tag != "Ufo" || !_canBounce)
			return;

		_canBounce = false;

		// Mirrors the heading about the line from the asteroid's centre to the craft.
		Vector3 newDirection = Vector3.Reflect(SingletonMonobehaviour<UFO>.Instance.Velocity, (SingletonMonobehaviour<UFO>.Instance.Position - _localTransform.position).normalized);
		SingletonMonobehaviour<UFO>.Instance.ChangeFlyDirection(newDirection, true, true);

		if (Shake != null)
			Shake.Play();

		SingletonMonobehaviour<AudioManager>.Instance.PlayFX(Bounce_Hit);
	}
}
