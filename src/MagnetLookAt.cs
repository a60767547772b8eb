/*
 * Aims Magnet and Arm at an Atmosphere that allows it or clears both targets; LockArm aims only
 * the arm at ArmLockLookAt.
 */
using UnityEngine;

public class MagnetLookAt : MonoBehaviour {

	public LookAtTarget Arm;
	public LookAtTarget Magnet;

	public Transform ArmLockLookAt;

	void Start () {

	}
	
	public void LookAt(Atmosphere a) {
		if (a.CanBeLookedAt) {
			Magnet.Target = a.transform;
			Arm.Target = a.transform;
		} else {
			Magnet.Target = null;
			Arm.Target = null;
		}
	}

	public void LockArm() {
		Arm.Target = ArmLockLookAt;
	}
}
