/*
 * When picked up, a power-up animates the trail to its Hue and waits Duration seconds. Subclasses
 * wrap this wait in their own coroutine to act before and after it.
 */
using UnityEngine;
using System.Collections;

public class PowerUpBase : PickupBase
{
	public float Duration 		= 4f;
	public float Hue = 1;

	protected Trail _trail;

	protected override void Start ()
	{
		base.Start ();
		// The Trail is looked up once, and the first one found is used.
		_trail = (Trail)FindObjectOfType(typeof(Trail));
	}

	protected override void OnPickUp(Collider other)
	{
		base.OnPickUp(other);
		StartCoroutine(WaitPowerUpDuration());
	}

    protected virtual IEnumerator WaitPowerUpDuration()
	{
		_trail.AnimateTo(Hue, Duration);

		yield return new WaitForSeconds(Duration);

	}

}
