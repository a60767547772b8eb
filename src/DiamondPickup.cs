/*
 * Runs a diamond pickup's two idle effects. A shine replays every 1 to 1.4 s, and a sparkle plays
 * at one of several random points. Each loop restarts itself as a new coroutine. Picking the
 * diamond up adds the diamond, deactivates it and stops both loops.
 */
using UnityEngine;
using System.Collections;

public class DiamondPickup : PointsPickup
{
    public Transform Sparkle;
    public Animation SparkleAnimation;
    public Transform[] SparklePositions;
    public SSESpriteAnimation Shine;
    public float TimeBetweenOccurencesMin = 1;
    public float TimeBetweenOccurencesMax = 2.5f;
    public float ShineOccurenceMin = 1;
    public float ShineOccurenceMax = 1.4f;

    protected override void Start()
    {
        base.Start();

        StartCoroutine(PrepareAndStart());

    }

    protected override void OnPickUp(Collider other)
    {                 
        base.OnPickUp(other);

        SingletonMonobehaviour<ScoreManager>.Instance.AddDiamond();
        SingletonMonobehaviour<AchievementManager>.Instance.Diamond_Collector();

        _localGameObject.SetActive(false);
        StopAllCoroutines();
    }

    IEnumerator PrepareAndStart()
    {
        // Sampling at time 0 and then stopping puts the sparkle in its first-frame pose until the
        // loop starts.
        AnimationState state = SparkleAnimation["Sparkle"];
        state.enabled = true;
        state.weight = 1;
        state.normalizedTime = 0f;
        SparkleAnimation.Sample();
        SparkleAnimation.Stop();

        StartCoroutine(DoShines());

        // The random start, between 0 and clip length plus the minimum gap, staggers sparkles
        // across diamonds.
        yield return new WaitForSeconds(Random.Range(0f, state.length + TimeBetweenOccurencesMin));

        StartCoroutine(DoSparkels());
    }

    IEnumerator DoShines()
    {
        Shine.Play(WrapMode.Once);

        yield return new WaitForSeconds(Random.Range(ShineOccurenceMin, ShineOccurenceMax));

        StartCoroutine(DoShines());
    }

    IEnumerator DoSparkels()
    {
        SparkleAnimation.Rewind();

        // The int Random.Range excludes its upper bound, so every index is valid.
        Sparkle.position = SparklePositions[Random.Range(0, SparklePositions.Length)].position;

        yield return new WaitForSeconds(Random.Range(TimeBetweenOccurencesMin, TimeBetweenOccurencesMax));

        SparkleAnimation.Play();

        yield return new WaitForSeconds(SparkleAnimation.clip.length);
        
        SparkleAnimation.Stop();



        StartCoroutine(DoSparkels());
    }
}
