/*
 * When the UFO enters, this planet sends it straight back along its current velocity reversed.
 */
using UnityEngine;

public class BouncePlanet : PlanetBase
{
	protected override void Start ()
	{
		base.Start ();
		// Overrides the "Collidable" tag that the base Start sets.
		tag = "NonCollidable";
	}

	protected override void OnTriggerEnter (Collider other)
	{
		base.OnTriggerEnter (other);

		Vector3 dir = SingletonMonobehaviour<UFO>.Instance.Velocity;
		SingletonMonobehaviour<UFO>.Instance.ChangeFlyDirection(dir*-1, true, true);
	}
}
