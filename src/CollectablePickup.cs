/*
 * Sets up a collectable orb pickup whose tint depends on whether its orb id was already found in
 * the current level. It places its particle sprites on orbits around the pickup's centre and steps
 * them every frame. When picked up, it awards points, plays a sound, hides itself and hands itself
 * to the score manager.
 */
using UnityEngine;

public class CollectablePickup : PointsPickup
{
    public OrbId Id;

    public Transform[] Particles;
    private Orb_Particle[] orbs;

    public bool HasBeenFound;

    public float ParticleSpeedMin = 2;
    public float ParticleSpeedMax = 6;

    public Color AlreadyFoundColor = new Color(1, 1, 1, 0.5f);

    protected override void Start()
    {
        base.Start();

        HasBeenFound = LevelSettings.Instance.CurrentLevel.HasOrbBeenFound(Id);
        // Orbs found earlier get AlreadyFoundColor, which is half-transparent white by default;
        // new orbs stay plain white.
        Color color = HasBeenFound ? AlreadyFoundColor : Color.white;

        orbs = new Orb_Particle[Particles.Length];

        float angle = 0f;
        for (int i = 0; i < orbs.Length; i++)
        {
            SSESprite sse = Particles[i].GetComponent<SSESprite>();
            sse.Scale = Vector2.one * Random.Range(0.7f, 1.5f);
            sse.Color = color;

            // Each orbit radius is the collider radius times a random factor between 1 and 1.5.
            orbs[i] = new Orb_Particle(Particles[i].transform, ParticleSpeedMax, Center, GetComponent<SphereCollider>().radius * Random.Range(1, 1.5f), angle);

            // The step is 2π divided by twice the count, so the particles cover half a turn; with
            // 4 particles the angles are 0, π/4, π/2 and 3π/4.
            angle += (Mathf.PI * 2) / (orbs.Length * 2);

        }

        GetComponent<SSESprite>().Color = color;
    }

    private void Update()
    {
        for (int i = 0; i < orbs.Length; i++)
        {
            orbs[i].Update();
        }
    }

    protected override void OnPickUp(Collider other)
    {
        ScoreManager.Instance.AddPoints(Points, false);
        AudioManager.Instance.PlayFX(PickupSound, true);

        _localGameObject.SetActive(false);
        ScoreManager.Instance.AddOrb(this);
    }

    public Transform LocalTransform
    {
        get
        {
            return _localTransform;
        }
    }
}
