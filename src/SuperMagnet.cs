/*
 * A timed star magnet. Enable(seconds) restarts a coroutine that switches the trigger, pop
 * animation and particles on, waits, then switches them off with the animation reversed. While it
 * is on, each collider entering the trigger is queued as a moving star and has its own collider
 * disabled. Each unpaused frame, Update pulls every queued star toward the UFO. Once a star has
 * moved for AttractionTime seconds, Update calls its Pickup and drops it from the queue.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

[RequireComponent(typeof(SphereCollider), typeof(Rigidbody))]
public class SuperMagnet : MonoBehaviour
{
    public Animation SuperMagnetPopAnimation;
    public ParticleSystem Particles;

    private SphereCollider _localCollider;
    private Rigidbody _localRigidbody;
    public AnimationCurve AttractionPowerCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    /// <summary>
    /// Seconds a queued star moves before it is picked up.
    /// </summary>
    private float AttractionTime = 1f;
    private bool _isEnabled = false;

    List<MovingStar> _trailingStars = new List<MovingStar>(100);
    const string CLIP_NAME = "SuperMagnetActivate";

    class MovingStar
    {
        public StarPickup Star; // star pickup
        public float Time; // Time since the step began
        public Vector3 StartPos; // this holds the value of the starting pos of the Star

        public MovingStar(StarPickup t)
        {
            Star = t;
            Time = 0f;
            StartPos = t.LocalTransform.position;
        }
    };

    void Start()
    {
        _localCollider = GetComponent<SphereCollider>();
        _localCollider.enabled = false;

        _localRigidbody = GetComponent<Rigidbody>();
        _localRigidbody.isKinematic = true;
        // XOR clears bits from FreezeAll, so only X and Y position and Z rotation stay free.
        _localRigidbody.constraints = RigidbodyConstraints.FreezeAll ^ RigidbodyConstraints.FreezePositionX ^ RigidbodyConstraints.FreezePositionY ^ RigidbodyConstraints.FreezeRotationZ;

        RejectedUtilities.PositionColliderFor2D(_localCollider);
    }

    void Update()
    {
        if (_isEnabled && !GameManager.Instance.IsGamePaused)
        {
            _localRigidbody.WakeUp();
        }
        else
        {
            // The rigidbody is put to sleep every frame while the magnet is off or the game is
            // paused.
            _localRigidbody.Sleep();
        }

        if (!GameManager.Instance.IsGamePaused)
        {
            // The loop runs backwards because finished stars are removed inside it, and lower
            // indices stay valid after each removal.
            for (int i = _trailingStars.Count - 1; i > -1; i--)
            {
                var movingStar = _trailingStars[i];
                movingStar.Time += Time.deltaTime;
                movingStar.Time = Mathf.Clamp(movingStar.Time, 0f, AttractionTime);
                // Each frame lerps from the star's current position, not StartPos, so the step
                // compounds. The fraction is curve(Time / 2), which reaches at most curve(0.5).
                // With the default curve, at Time 0.5 the star covers about 16% of the remaining
                // gap that frame.
                Vector3 newPos = Vector3.Lerp(movingStar.Star.LocalTransform.position, UFO.Instance.Position, AttractionPowerCurve.Evaluate(movingStar.Time / (AttractionTime * 2f)));
                newPos.z = movingStar.Star.LocalTransform.position.z;
                movingStar.Star.LocalTransform.position = newPos;

                // Time is clamped, so it stops exactly at AttractionTime and the Approximately
                // check catches it.
                if (Mathf.Approximately(movingStar.Time, AttractionTime) || movingStar.Time > AttractionTime)
                {
                    counter++;
                    bool playFX = false;
                    int stepBy = 1;
                    if (_trailingStars.Count > 10)
                    {
                        // This thins out pickup effects when many stars are queued. For example,
                        // 35 stars give stepBy 3, so every third pickup plays its effect. The
                        // counter is never reset and carries across activations.
                        stepBy = _trailingStars.Count / 10;
                    }
                    playFX = (counter % stepBy) == 0;
                    movingStar.Star.Pickup(_localCollider, playFX);

                    _trailingStars.Remove(movingStar);
                }
            }
        }
    }

    int counter = 0;
    void OnTriggerEnter(Collider other)
    {
        if (_isEnabled)
        {
            // The entering collider must carry a StarPickup, since the MovingStar constructor
            // reads its transform. Disabling that collider keeps the star from being queued again.
            _trailingStars.Add(new MovingStar(other.GetComponent<StarPickup>()));
            other.enabled = false;
        }
    }

    public void Enable(float forSeconds)
    {
        // A call while the magnet is already on restarts the full duration and replays the pop
        // animation from its start.
        StopAllCoroutines();
        StartCoroutine(DoAttracktStars(forSeconds));
    }

    void Enable()
    {
        _localCollider.enabled = true;
        SuperMagnetPopAnimation[CLIP_NAME].time = 0f;
        SuperMagnetPopAnimation[CLIP_NAME].speed = 1f;
        SuperMagnetPopAnimation.Play();

        var emissionModule = Particles.emission;
        emissionModule.enabled = true;
        Particles.Play();

        _isEnabled = true;
    }

    void Disable()
    {
        _localCollider.enabled = false;
        // Plays the pop clip backwards from its end to close the magnet.
        SuperMagnetPopAnimation[CLIP_NAME].time = SuperMagnetPopAnimation[CLIP_NAME].length;
        SuperMagnetPopAnimation[CLIP_NAME].speed = -1f;
        SuperMagnetPopAnimation.Play();

        var emissionModule = Particles.emission;
        emissionModule.enabled = false;
        Particles.Stop();

        _isEnabled = false;
    }

    IEnumerator DoAttracktStars(float forSeconds)
    {
        Enable();
        yield return new WaitForSeconds(forSeconds);
        Disable();
    }
}
