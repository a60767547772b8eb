using UnityEngine;

public static class RejectedUtilities
{
	/// <summary>
	/// Sprites stand at different depths, so the collider's centre is moved onto the world plane
	/// z = 0, where every collider meets.
	/// </summary>
	public static void PositionColliderFor2D(Collider collider)
	{
		Transform t = collider.transform;
		SphereCollider sphere = collider as SphereCollider;
		BoxCollider box = collider as BoxCollider;

		if (sphere != null)
		{
			Vector3 world = t.TransformPoint(sphere.center);
			world.z = 0f;
			sphere.center = t.InverseTransformPoint(world);
		}
		else if (box != null)
		{
			Vector3 world = t.TransformPoint(box.center);
			world.z = 0f;
			box.center = t.InverseTransformPoint(world);
		}
	}

	public static void SetRigidbodyConstraintsFor2D(Rigidbody body)
	{
		body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
	}
}
