/*
 * Once picked up, this power-up attaches to the UFO's arrow holder for the power-up duration and
 * then deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class ArrowPowerUp : PowerUpBase
{
	public Transform UFOArrowHolder;

	protected override void Start ()
	{
		base.Start ();
	}

    protected override IEnumerator WaitPowerUpDuration()
	{
		// Reparenting with zero local position and rotation snaps the power-up exactly onto the
		// holder.
		_localTransform.parent = UFOArrowHolder;
		_localTransform.localPosition = Vector3.zero;
		_localTransform.localRotation = Quaternion.identity;

		yield return StartCoroutine(base.WaitPowerUpDuration());

		_localGameObject.SetActive(false);
	}

}
