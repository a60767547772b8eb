/*
 * Moves the player craft each frame: while the one-button input is held inside an atmosphere it
 * orbits that planet's centre, otherwise it flies straight along _velocity. Update collects flags
 * during movement and then calls the grab, hold, release and float handlers in that fixed order.
 * Trigger callbacks track the current atmosphere and crash on collidables; Crash starts one of
 * three coroutines, each ending with a level restart. Speed eases from OldSpeed to TargetSpeed
 * after each ChangeSpeed, and IsLocked, set by cannon entry and energy crashes, stops all
 * movement.
 */
using UnityEngine;

/// <summary>
/// Start reads both components with GetComponent, so Unity adds them when this component is
/// attached.
/// </summary>
[RequireComponent(typeof(SphereCollider), typeof(Rigidbody))]
public class UFO : SingletonMonobehaviour<UFO>
{
    public AudioClip Planet_Grab;
    public AudioClip Planet_Release;
    public AudioClip UfoSuckedInDarkhole;
    public AudioClip UfoCrashCollision;
    public AudioClip UfoOutOfEnergy;

    public AudioClip MagnetActiveSound;
    public ParticleSystem MagnetActiveParticles;

    FreeFollowCamera _camera;
    ParalaxParticles _particles;
    Wobble _wobble;
    CinematicManager _cinema;
    Trail _trail;
    MagnetLookAt _magnet;
    Transform _localTransform;
    Atmosphere _currentLocation;
    Atmosphere _lastGrabbedLocation;

    /// <summary>
    /// True from grab until release; while true, new atmosphere entries are ignored and leaving the
    /// tracked atmosphere does not clear it.
    /// </summary>
    public bool _isHoldingOnToAPlanet = false;
    /// <summary>
    /// Recomputed from the easing in every unpaused, unlocked, uncrashed Update, so outside writes
    /// are overwritten.
    /// </summary>
    public float _speed = 0f;

    public AnimationCurve SpeedChangeCurve;

    public LayerMask ScaryLayerMask;
    /// <summary>
    /// Set by Crash and not cleared here; it stops movement and forces a release in Update.
    /// </summary>
    bool _hasCrashed = false;

    /// <summary>
    /// Seconds since grab, driving the roll correction in WhilePlanetGrabbed.
    /// </summary>
    float angleErrorFixTime;
    Quaternion pullStraigthFrom;
    Quaternion pullStraigthTo;
    /// <summary>
    /// Seconds since release; the rotation eases from pullStraigthFrom to pullStraigthTo over
    /// PullStraigthDuration.
    /// </summary>
    float pullStraigthTime;

    public Transform[] ChangeDirections;

    public float CrashDuration = 2f;

    #region FlyingVars
    /// <summary>
    /// While floating only its direction is used; after each moving Update it holds that frame's
    /// displacement.
    /// </summary>
    Vector3 _velocity = Vector3.right;
    /// <summary>
    /// perp_dot of the unit radial vector and unit velocity at grab: the sign picks the orbit
    /// direction, the magnitude (0 to 1) feeds SpeedChangeCurve.
    /// </summary>
    float _direction = -1f;
    /// <summary>
    /// Polar angle of the craft around the planet centre in radians, advanced each grabbed frame.
    /// </summary>
    float startAngle = -1f;
    float distanceToPlanet = -1f;

    public float WantedDistanceToPlanet = 200;
    public float SpeedUpperLimit = 36;
    public float SpeedLowerLimit = 24;
    public float ScaryDistance = 100;

    public float AngleErrorFixDuration = 0.75f;
    public AnimationCurve AngleErrorFixCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    /// <summary>
    /// Degrees of roll between the craft's up and the outward radial at grab time.
    /// </summary>
    float angleError = 45;

    public float PullStraigthDuration = 0.5f;
    public AnimationCurve PullStraigthCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    #endregion

    public System.Action BeginCrashEvent;

    #region SpeedUp

    float SpeedChangeDuration = 0.4f;
    float OldSpeed;
    float TargetSpeed;
    float speedChangingTime;

    public AnimationCurve SpeedIncreaseCurve;    
    #endregion
    /// <summary>
    /// Makes the first grab switch trails and the spaceship prefab once.
    /// </summary>
    bool onetime = false;

    public Transform KeyHolder1;
    public Transform KeyHolder2;
    public Transform KeyHolder3;

    bool isKey1Taken = false;
    bool isKey2Taken = false;
    bool isKey3Taken = false;

    void Start()
    {
        MagnetActiveParticles.Stop(true);
        _localTransform = transform;
        // setup object
        RejectedUtilities.PositionColliderFor2D(GetComponent<SphereCollider>());
        GetComponent<Rigidbody>().isKinematic = true;
        RejectedUtilities.SetRigidbodyConstraintsFor2D(GetComponent<Rigidbody>());

        // get stuff
        _camera = SingletonMonobehaviour<FreeFollowCamera>.Instance;
        _particles = (ParalaxParticles)FindObjectOfType(typeof(ParalaxParticles));
        _wobble = GetComponentInChildren<Wobble>();
        _cinema = (CinematicManager)FindObjectOfType(typeof(CinematicManager));
        _trail = (Trail)FindObjectOfType(typeof(Trail));
        _magnet = (MagnetLookAt)FindObjectOfType(typeof(MagnetLookAt));
        _localTransform.position = _localTransform.position;
    }

    void ChangeSpeed(float from, float to)
    {
        ChangeSpeed(from, to, true);
    }

    /// <summary>
    /// Restarts the speed easing from zero; with limits 24 and 36, ChangeSpeed(30, 50) eases 30
    /// toward 36.
    /// </summary>
    void ChangeSpeed(float from, float to, bool limit)
    {
        speedChangingTime = 0f;

        OldSpeed = from;
        TargetSpeed = to;

        if (limit)
        {
            TargetSpeed = Mathf.Clamp(TargetSpeed, SpeedLowerLimit, SpeedUpperLimit);
        }
    }

    void Update()
    {
        // Flags are collected so handlers run after movement and the release check, in a fixed
        // order.
        bool _onPlanetGrabbed = false;
        bool _whilePlanetGrabbed = false;
        bool _onPlanetReleased = false;
        bool _whileFloatingInSpace = false;

        // Pausing or locking skips movement, but the forced release below still runs.
        if (!SingletonMonobehaviour<GameManager>.Instance.IsGamePaused && !IsLocked)
        {
            Vector3 oldPosition = _localTransform.position;

            if (!_hasCrashed)
            {
                // check for grabbing hold of a planet
                if (!_isHoldingOnToAPlanet && _currentLocation != null && SingletonMonobehaviour<GameManager>.Instance.IsOneButton && !HasFinished)
                {
                    _onPlanetGrabbed = true;

                    _isHoldingOnToAPlanet = true;

                    _direction = MathUtilities.perp_dot((_localTransform.position - _currentLocation.Center).normalized, _velocity.normalized);

                    // The boost applies only to a planet other than the last grabbed one, and
                    // scales the current TargetSpeed: 30 with a curve value of 0.2 asks for 36,
                    // clamped to the limits.
                    if (_currentLocation != _lastGrabbedLocation)
                    {
                        float add = 1 + SpeedChangeCurve.Evaluate(Mathf.Abs(_direction));
                        ChangeSpeed(_speed, TargetSpeed * add);
                    }

                    Vector3 relativePosition = _localTransform.position - _currentLocation.Center;

                    distanceToPlanet = relativePosition.magnitude;
                    startAngle = Mathf.Atan2(relativePosition.y - Vector3.up.y, relativePosition.x - Vector3.up.x);

                    _lastGrabbedLocation = _currentLocation;
                }

                // speed
                speedChangingTime = Mathf.Clamp(speedChangingTime + Time.deltaTime, 0, SpeedChangeDuration);
                _speed = Mathf.Lerp(OldSpeed, TargetSpeed, SpeedIncreaseCurve.Evaluate(speedChangingTime / SpeedChangeDuration));

                if (_isHoldingOnToAPlanet)
                {
                    _whilePlanetGrabbed = true;

                    float direction = _direction > 0 ? 1 : -1;

                    // The angle step works out to 2·s/Radius radians: speed 30 and a 0.02 s frame
                    // give s = 0.6, and Radius 300 gives 0.004 rad. It uses Radius, not the
                    // current orbit distance.
                    float s = _speed * Time.deltaTime;
                    float r = s / (_currentLocation.Radius * Mathf.PI);
                    float totalAngle = r * Mathf.PI * 2;
                    startAngle += totalAngle * direction;

                    // move round the gravitational field
                    Vector3 desiredLocalPos = _currentLocation.Center;
                    // Zeroing z keeps the orbit in the z = 0 plane regardless of the planet's
                    // depth.
                    desiredLocalPos.z = 0;
                    desiredLocalPos += new Vector3(Mathf.Cos(startAngle), Mathf.Sin(startAngle), 0) * distanceToPlanet;

                    _localTransform.position = desiredLocalPos;

                    // Eases the orbit radius toward Radius minus WantedDistanceToPlanet: Radius
                    // 500 with 200 gives 300, approached at rate deltaTime·5.
                    float wanted = _currentLocation.Radius - WantedDistanceToPlanet;
                    distanceToPlanet = Mathf.Lerp(distanceToPlanet, wanted, Time.deltaTime * 5);
                }
                else
                {
                    _whileFloatingInSpace = true;

                    // move freely in space
                    float distanceMoved = _speed;
                    _localTransform.position += _velocity.normalized * distanceMoved * Time.deltaTime;
                }

                // In orbit this displacement is tangent to the circle, so after release the craft
                // keeps flying along the tangent.
                _velocity = _localTransform.position - oldPosition;

                // check for releasing of the planet!
                if (SingletonMonobehaviour<GameManager>.Instance.IsOneButtonUp && _isHoldingOnToAPlanet)
                {
                    _onPlanetReleased = true;
                    _isHoldingOnToAPlanet = false;
                }
            }
        }

        // Outside the pause check: a crash or lock always ends an active grab and triggers
        // OnPlanetReleased.
        if (_hasCrashed || IsLocked)
        {
            if (_isHoldingOnToAPlanet)
            {
                _onPlanetReleased = true;
                _isHoldingOnToAPlanet = false;
            }
        }

        if (_onPlanetGrabbed)
            OnPlanetGrabbed(_currentLocation);
        if (_whilePlanetGrabbed)
            WhilePlanetGrabbed(_currentLocation);
        if (_onPlanetReleased)
            OnPlanetReleased(_currentLocation);
        if (_whileFloatingInSpace)
            WhileFloatingInSpace();
    }

    void OnTriggerEnter(Collider c)
    {
        // Ignored while holding, so orbiting through another atmosphere does not switch target.
        if (c.tag == "Atmosphere" && !_isHoldingOnToAPlanet)
        {
            _currentLocation = c.GetComponent<Atmosphere>();
            _wobble.ShouldWobble = false;

            _magnet.LookAt(_currentLocation);
        }

        // Crashes even while holding a planet.
        if (c.tag == "Collidable")
        {
            Crash(CrashType.Collision);
        }
    }

    void OnTriggerExit(Collider c)
    {
        // If the exit happens while holding, _currentLocation stays set after release.
        if (c.tag == "Atmosphere" && _currentLocation == c.GetComponent<Atmosphere>())
        {
            if (!_isHoldingOnToAPlanet)
            {
                _currentLocation = null;
                _wobble.ShouldWobble = true;
            }
        }
    }

    void OnPlanetGrabbed(Atmosphere planet)
    {
        if (!onetime)
        {
            onetime = true;
            _trail.SwitchTrails();
            SingletonMonobehaviour<Spaceship>.Instance.Change(SpaceshipCodition.Flying); //if we havent already switched to the flying prefab change it now.
        }

        planet.OnGrabbed(this);

        // set cam to follow the ufo
        _camera.Follow(_localTransform, _camera.PlanetDamping);
        // remove speed on particles
        _particles.SetVelocity(Vector3.zero);
        // let fluffy asteroids bounce nicely.
        FluffyAsteroid.AllowBouncingAgain();

        SingletonMonobehaviour<Character>.Instance.Change(Mood.MagnetActive);

        // Child transforms are turned 0 or 180 degrees about Y to match the orbit direction.
        int direction = _direction > 0 ? 1 : -1;

        if (direction == -1)
        {
            foreach (Transform _changeDirection in ChangeDirections)
            {
                _changeDirection.localRotation = Quaternion.AngleAxis(0, Vector3.up);
            }
        }
        else
        {
            foreach (Transform _changeDirection in ChangeDirections)
            {
                _changeDirection.localRotation = Quaternion.AngleAxis(180, Vector3.up);
            }
        }

        SingletonMonobehaviour<AudioManager>.Instance.PlayFX(Planet_Grab);

        angleErrorFixTime = 0f;
        // Roll angle in degrees between the outward radial and the craft's up, eased to zero while
        // grabbed.
        angleError = MathUtilities.AngleBetween(Position - _currentLocation.Center, _localTransform.up) * Mathf.Rad2Deg;

        _magnet.LockArm();
        if (SingletonMonobehaviour<GoFasterStripes>.Instance.IsShowing)
        {
            SingletonMonobehaviour<GoFasterStripes>.Instance.Hide();
        }
        MagnetActiveParticles.Play(true);
        // Keyed to this component so OnPlanetReleased can stop it through the same owner.
        SingletonMonobehaviour<AudioManager>.Instance.PlayContinuesFX(this, MagnetActiveSound, 0.5f);
    }

    void WhilePlanetGrabbed(Atmosphere planet)
    {
        planet.WhileGrabbed(this);

        // apply some correction because we havent aligned the thing nicely

        angleErrorFixTime += Time.deltaTime;

        // LerpAngle clamps its t to 0..1, so the correction ends after AngleErrorFixDuration.
        float angle = Mathf.LerpAngle(angleError, 0, AngleErrorFixCurve.Evaluate(angleErrorFixTime / AngleErrorFixDuration));

        // Faces the planet centre; zeroing x and y of the quaternion leaves only its z and w
        // parts, a roll about the z axis.
        Quaternion newRotation = Quaternion.LookRotation(_currentLocation.Center - Position, Vector3.forward);
        newRotation.x = 0;
        newRotation.y = 0;        
        Quaternion wobble = Quaternion.Euler(0f, 0f, angle);
        _localTransform.rotation = wobble * newRotation;

        // Energy drains on every grabbed frame when the level enables it.
        if (SingletonMonobehaviour<LevelSettings>.Instance.EnergyEnabled)
        {
            SingletonMonobehaviour<EnergyManager>.Instance.Consume();
        }
    }

    void OnPlanetReleased(Atmosphere planet)
    {
        planet.OnReleased(this);

        // set cam to follow back when ufo was dropped
        _camera.UnFollow();

        // Skips the happy mood when the release was forced by a crash.
        if (!HasCrashed)
        {
            SingletonMonobehaviour<Character>.Instance.Change(Mood.FlyingHappy);
        }

        _particles.SetVelocity(_velocity);

        SingletonMonobehaviour<AudioManager>.Instance.PlayFX(Planet_Release);

        // The pull-straight easing starts from the orbit rotation toward the flight-aligned
        // rotation.
        pullStraigthFrom = _localTransform.rotation;
        pullStraigthTo = GetStraigthForward();
        pullStraigthTime = 0f;

        _magnet.LookAt(planet);
        MagnetActiveParticles.Stop(true);
        SingletonMonobehaviour<AudioManager>.Instance.StopContinuesFX(this);
    }

    /// <summary>
    /// Both GetAngle calls share the same up term, so it cancels: the result is atan2 of velocity
    /// minus atan2 of right (or of left when _direction is positive). With right (1,0) and velocity
    /// (0,1) this gives 90 degrees, applied on top of the current rotation.
    /// </summary>
    Quaternion GetStraigthForward()
    {
        float angle;
        if (_direction <= 0)
        {
            angle = MathUtilities.GetAngle(_localTransform.right, _velocity) - MathUtilities.GetAngle(_localTransform.right, _localTransform.right);
        }
        else
        {
            angle = MathUtilities.GetAngle(_localTransform.right, _velocity) - MathUtilities.GetAngle(_localTransform.right, _localTransform.right * -1);
        }

        angle *= Mathf.Rad2Deg;

        return Quaternion.Euler(0, 0, angle) * _localTransform.rotation;
    }

    void WhileFloatingInSpace()
    {
        pullStraigthTime += Time.deltaTime;
        // Quaternion.Slerp clamps t, so the rotation holds at pullStraigthTo once the duration has
        // passed.
        _localTransform.rotation = Quaternion.Slerp(pullStraigthFrom, pullStraigthTo, PullStraigthCurve.Evaluate(pullStraigthTime / PullStraigthDuration));

        // check if there is a scary asteroid nearby or wibbly dibbly
        if (Physics.Raycast(new Ray(Position, Velocity), ScaryDistance, (int)ScaryLayerMask))
        {
            SingletonMonobehaviour<Character>.Instance.Change(Mood.CrashingScream);
        }
    }

    /// <summary>
    /// Unless keepSameSpeed, the new speed target is dir's length after removing z: (0,30,5) gives
    /// 30. Setting pullStraigthTime to the full duration snaps the rotation to the new heading at
    /// once.
    /// </summary>
    public void ChangeFlyDirection(Vector3 dir, bool keepSameSpeed, bool limitSpeed)
    {
        dir.z = 0;

        // abort the curving lines if we are crossing them
        if (SingletonMonobehaviour<GoFasterStripes>.Instance.IsShowing)
        {
            SingletonMonobehaviour<GoFasterStripes>.Instance.Hide();
        }

        if (!keepSameSpeed)
        {
            ChangeSpeed(_speed, dir.magnitude, limitSpeed);
        }

        _velocity = dir;
        pullStraigthTo = GetStraigthForward();
        pullStraigthTime = PullStraigthDuration;
        _particles.SetVelocity(_velocity);
    }

    public void ChangePosition(Vector3 newPosition, bool resetTrail)
    {
        if (SingletonMonobehaviour<GoFasterStripes>.Instance.IsShowing)
        {
            SingletonMonobehaviour<GoFasterStripes>.Instance.Hide();
        }

        // Keeps the current depth; only x and y come from the argument.
        newPosition.z = _localTransform.position.z;
        _localTransform.position = newPosition;

        if (resetTrail)
        {
            _trail.SwitchTrails();
        }
    }

    /// <summary>
    /// Raises BeginCrashEvent first, then sets _hasCrashed, which stops movement and forces release
    /// on the next Update.
    /// </summary>
    public void Crash(CrashType crash)
    {
        if (BeginCrashEvent != null)
        {
            BeginCrashEvent();
        }

        if (SingletonMonobehaviour<GoFasterStripes>.Instance.IsShowing)
        {
            SingletonMonobehaviour<GoFasterStripes>.Instance.Hide();
        }

        _hasCrashed = true;

        // Passes the current game mode and score to EndRecordVideo.
        SingletonMonobehaviour<SocialManager>.Instance.EndRecordVideo(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, SingletonMonobehaviour<ScoreManager>.Instance.Score, -1f);

        SingletonMonobehaviour<AchievementManager>.Instance.Grimms_Friend();
        SingletonMonobehaviour<AchievementManager>.Instance.Dumb_Ways_To_Die(crash);

        FluffyAsteroid.AllowBouncingAgain();

        // The camera follows the craft at damping 10 with an orthographic size override of 700
        // while the crash plays out.
        _camera.Follow(_localTransform, 10f);
        _camera.OverrideOrthographicSize(700f);

        _particles.SetVelocity(Vector3.zero);

        _cinema.Show();

        switch (crash)
        {
            case CrashType.Collision:
            // Any unlisted crash type plays the collision sequence.
            default:
                StartCoroutine(DoCollisionCrash());
                break;
            case CrashType.OutOfEnergy:
                StartCoroutine(DoEnergyCrash());
                break;
            case CrashType.Darkhole:
                StartCoroutine(DoDarkholeCrash());
                break;
        }
    }

    System.Collections.IEnumerator DoDarkholeCrash()
    {
        SingletonMonobehaviour<Character>.Instance.Change(Mood.CrashingScream);
        SingletonMonobehaviour<AudioManager>.Instance.PlayFX(UfoSuckedInDarkhole);

        float time = 0;

        // Spins 30 degrees per second and shrinks linearly to zero over CrashDuration, then waits
        // one second before restarting.
        while (time < CrashDuration)
        {
            time += Time.deltaTime;

            _localTransform.Rotate(Vector3.forward, 30 * Time.deltaTime, Space.Self);
            _localTransform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, time / CrashDuration);

            yield return null;
        }

        yield return new WaitForSeconds(1f);

        SingletonMonobehaviour<SceneManager>.Instance.RestartLevel();
    }

    System.Collections.IEnumerator DoCollisionCrash()
    {
        SingletonMonobehaviour<AudioManager>.Instance.PlayFX(UfoCrashCollision, 0.7f);

        _wobble.ShouldWobble = false;
        SingletonMonobehaviour<Character>.Instance.Change(Mood.Crying);
        SingletonMonobehaviour<Spaceship>.Instance.Change(SpaceshipCodition.Crashed);        
        yield return new WaitForSeconds(3f);

        SingletonMonobehaviour<SceneManager>.Instance.RestartLevel();
    }

    System.Collections.IEnumerator DoEnergyCrash()
    {
        SingletonMonobehaviour<AudioManager>.Instance.PlayFX(UfoOutOfEnergy);

        _wobble.ShouldWobble = false;
        SingletonMonobehaviour<Character>.Instance.Change(Mood.Crying);        
        SingletonMonobehaviour<Spaceship>.Instance.Change(SpaceshipCodition.OutOfEnergy);
        // Locking also forces a release on the next Update.
        IsLocked = true;
        yield return new WaitForSeconds(3f);

        SingletonMonobehaviour<SceneManager>.Instance.RestartLevel();
    }

    /// <summary>
    /// Target speed eases to zero without limits, the craft is hidden by zero scale, and IsLocked
    /// stops Update from moving it.
    /// </summary>
    public void OnEnterCannon(Vector3 position)
    {
        ChangeFlyDirection(Vector3.zero, false, false);
        ChangePosition(position, false);
        _localTransform.localScale = Vector3.zero;
        _trail.Hide();
        FluffyAsteroid.AllowBouncingAgain();
        _wobble.ShouldWobble = false;
        IsLocked = true;
    }

    public void OnExitCannon(Vector3 position, Vector3 direction)
    {
        _localTransform.localScale = Vector3.one;
        // Position is set with a trail reset before the new heading and speed are applied.
        ChangePosition(position, true);
        ChangeFlyDirection(direction, false, false);
        SingletonMonobehaviour<Character>.Instance.Change(Mood.CrashingScream);
        _trail.Show();
        _wobble.ShouldWobble = true;
        SingletonMonobehaviour<GoFasterStripes>.Instance.Show(direction, 8000f);
        // Clearing this lets the next grab boost speed even on the planet grabbed before the
        // cannon.
        _lastGrabbedLocation = null;

        IsLocked = false;
    }

    public void OnEnergyLevelChanged(float oldLevel, float newLevel)
    {
        // Crashes only in Campaign mode, when the new level is approximately zero.
        if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.Campaign && Mathf.Approximately(0, newLevel))
        {
            Crash(CrashType.OutOfEnergy);
        }
    }

    #region Properties
    public float Speed
    {
        get { return _speed; }
    }

    public Vector3 Position
    {
        get { return _localTransform.position; }
    }

    public Vector3 Velocity
    {
        get { return _velocity; }
    }

    /// <summary>
    /// Maps the speed limits to 0..1: 30 within 24..36 gives 0.5; unlimited speed changes can fall
    /// outside that range.
    /// </summary>
    public float NormalisedSpeed
    {
        get
        {
            return (_speed - SpeedLowerLimit) / (SpeedUpperLimit - SpeedLowerLimit);
        }
    }

    public bool IsLocked
    {
        get;
        set;
    }
    public bool HasFinished
    {
        get;
        set;
    }

    public bool HasCrashed { get { return _hasCrashed; } }
    #endregion

    /// <summary>
    /// Hands out the three holders in order on the first three calls; every later call returns
    /// KeyHolder1, since the flags are not reset here.
    /// </summary>
    public Transform GetKeyHolder()
    {
        if (!isKey1Taken)
        {
            isKey1Taken = true;
            return KeyHolder1;
        }
        else if (!isKey2Taken)
        {
            isKey2Taken = true;
            return KeyHolder2;
        }
        else if (!isKey3Taken)
        {
            isKey3Taken = true;
            return KeyHolder3;
        }
        else
        {
            return KeyHolder1;
        }
    }
}
