using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class PickupBase : TriggerBase
{
    public AudioClip PickupSound;

    /// <summary>
    /// Sealed so subclasses react through OnPickUp; only the object tagged "Ufo" collects.
    /// </summary>
    protected sealed override void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Ufo")
        {
            // The collider goes off first so a second trigger contact can never collect the item
            // twice.
            _localCollider.enabled = false;
            OnPickUp(other);
        }
    }

    /// <summary>
    /// Overrides must call this base to keep the pickup sound.
    /// </summary>
    protected virtual void OnPickUp(Collider other)
    {
        SingletonMonobehaviour<AudioManager>.Instance.PlayFX(PickupSound);    
    }
}
/// <summary>
/// Basic pickup script for stars, a star based on this class will generate the normal points when picked up.
/// </summary>
public class PointsPickup : PickupBase
{
    public int Points = 1;

    protected override void OnPickUp(Collider other)
    {
        base.OnPickUp(other);

        SingletonMonobehaviour<ScoreManager>.Instance.AddPoints(Points);
    }
}
