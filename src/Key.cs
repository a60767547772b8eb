/*
 * Handles a key that follows the UFO once picked up. Update keeps it on a fixed-length tether
 * behind the key holder, facing along the tether. When it comes within NeededDistanceToLock of its
 * Lock, it flies onto the lock's KeyPosition. It unlocks the lock halfway through its animation,
 * then hides itself.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Key that can be grabbed, which has to be brought back to its lock for the player to unlock it and gain access to a wall.
/// </summary>
public class Key : PointsPickup
{
    public float TravelSpeed = 1;
    /// <summary>
    /// The tether length between the key holder and the key.
    /// </summary>
    public float KeepDistance = 180;
    public float NeededDistanceToLock = 400;

    public Lock Lock;

    public AudioClip UnlockSound;

    private Transform _lockTransform;
    private SSESprite _sprite;
    private Vector3 startPos;
    private Vector3 endPos;
    private Animation _animation;
    private Transform _keyholder;
    private bool _hasBeenPickedUp;

    protected override void Start()
    {
        base.Start();

        // Without a Lock, Start returns early and leaves the transforms and components unset.
        if (Lock == null)
        {
            Debug.LogError("You forgot to set the Lock on this Key. (click this line to select)", this);
            return;
        }

        _lockTransform = Lock.transform;
        _keyholder = SingletonMonobehaviour<UFO>.Instance.transform.Find("Parent/RotationParent/KeyHolder");
        _sprite = _localGameObject.GetComponentInChildren<SSESprite>();
        _animation = _localGameObject.GetComponentInChildren<Animation>();

        startPos = _localTransform.position;
        endPos = Lock.transform.Find("KeyPosition").position;
        // The end point takes the key's depth so the flight stays in the key's plane.
        endPos.z = startPos.z;
    }

    void Update()
    {
        if (_hasBeenPickedUp)
        {
            Vector3 dir = _localTransform.position - _keyholder.position;

            // The key is pulled to exactly KeepDistance from the holder along its current
            // direction, so it trails the UFO like a leash.
            _localTransform.position = _keyholder.position + dir.normalized * KeepDistance;

            float z = MathUtilities.GetAngle(Vector2.up, dir);
            // The angle is converted with Rad2Deg and offset by -90 degrees about z.
            Quaternion newRot = Quaternion.AngleAxis(z * Mathf.Rad2Deg - 90f, Vector3.forward);
            _localTransform.rotation = newRot;

            float currentDist = (_lockTransform.position - _localTransform.position).sqrMagnitude;

            // The squared distances are compared, so 400 becomes 160000, and clearing the flag
            // stops Update from fighting the flight.
            if (currentDist < (NeededDistanceToLock * NeededDistanceToLock))
            {
                _hasBeenPickedUp = false;
                StartCoroutine(MoveToLock());
            }
        }
    }


    protected override void OnPickUp(Collider other)
    {
        base.OnPickUp(other);

        // Replaces the holder found in Start with the one the UFO reports.
        _keyholder = SingletonMonobehaviour<UFO>.Instance.GetKeyHolder();
        _hasBeenPickedUp = true;     
    }

    IEnumerator MoveToLock()
    {
        Quaternion startRot = _localTransform.rotation;
        // The key ends rotated 180 degrees about z relative to the lock.
        Quaternion endRot = _lockTransform.rotation * Quaternion.Euler(0, 0, 180);

        startPos = _localTransform.position;

        float time = 0;
        // Travel time is distance divided by speed: 400 units at a TravelSpeed of 200 takes 2 s.
        float TravelTime = (startPos - endPos).magnitude / TravelSpeed;
        while (time < TravelTime)
        {
            time+= Time.deltaTime;
            _localTransform.position = Vector3.Lerp(startPos, endPos, time / TravelTime);
            _localTransform.rotation = Quaternion.Slerp(startRot, endRot, time / TravelTime);
            yield return null;
        }

        _animation.Play();

        SingletonMonobehaviour<AudioManager>.Instance.PlayFX(UnlockSound);

        yield return new WaitForSeconds(_animation.clip.length / 2f);
        
        // The lock is notified halfway through the key's animation.
        Lock.Unlock(this);

        yield return new WaitForSeconds(_animation.clip.length / 2f);

        _sprite.IsVisible = false;
        _localGameObject.SetActive(false);


    }


}
