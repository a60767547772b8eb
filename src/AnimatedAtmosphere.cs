/*
 * Animates an atmosphere's rings. Start colours the inner rings and the outer ring from the outer
 * ring's own colour, then starts the two inner ring animations half a clip apart. Entering and
 * leaving the trigger fade the outer ring between a resting colour and a full-alpha copy. Slow
 * devices skip these fades.
 */
using UnityEngine;
using System.Collections;

public class AnimatedAtmosphere : Atmosphere
{
	public SSESprite OuterRingSprite;
	public Animation InnerRing1;
	public Animation InnerRing2;
    public SSESprite InnerRingSprite1;
    public SSESprite InnerRingSprite2;
	
	/// <summary>
	/// Fade progress shared by both fade coroutines: 0 is the resting colour and 0.1 is the full
	/// blink colour, so a fade that reverses partway continues from the current level.
	/// </summary>
	private float time = 0;
    public Color BlinkColor = Color.white;
    public Color originalColor = Color.white;

	protected override void Start ()
	{
		base.Start ();		

		Play();

		OuterRingSprite = transform.Find("OuterRing").GetComponent<SSESprite>();
        // BlinkColor keeps the ring's colour at alpha 1, and originalColor ends at alpha 0.5;
        // these two are the ends of every fade.
        originalColor = OuterRingSprite.Color;
        BlinkColor = originalColor;
        originalColor.a = 0.25f;
        InnerRingSprite1.Color = originalColor;
        InnerRingSprite2.Color = originalColor;
        originalColor.a = 0.5f;
        OuterRingSprite.Color = originalColor;		
        originalColor.a = 0.5f;
        BlinkColor.a = 1f;
	}

	IEnumerator StartRingAnimation()
	{
		// Each instance waits a random 0 to 1 s, then the second ring starts half a "Ring" clip
		// after the first.
		yield return new WaitForSeconds(Random.Range(0f,1f));
		
		InnerRing1.Play();		
		yield return new WaitForSeconds(InnerRing1.GetComponent<Animation>()["Ring"].length/2f);
		InnerRing2.Play();
	}

	
	public void Play()
	{
		StartCoroutine(StartRingAnimation());
	}
	
	public void Stop()
	{
		InnerRing1.Stop();
		InnerRing2.Stop();
	}

    protected override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);

        if(!Multiplatform.Current.IsSlowDevice)
        {
            // Both fades are stopped by name first because they write the same time and colour.
            // For example, leaving after 0.06 s of highlight starts the fade-out at 60% blink.
            StopCoroutine("LowLightOuterRingColor");
            StopCoroutine("HighLightOuterRingColor");
            StartCoroutine("HighLightOuterRingColor");
        }
    }

    protected override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);

        if(!Multiplatform.Current.IsSlowDevice)
        {
            StopCoroutine("LowLightOuterRingColor");
            StopCoroutine("HighLightOuterRingColor");
            StartCoroutine("LowLightOuterRingColor");
        }
    }

    IEnumerator HighLightOuterRingColor()
    {
        float duration = 0.1f;

        while (time < duration)
        {
            time += Time.deltaTime;

            OuterRingSprite.Color = Color.Lerp(originalColor, BlinkColor, time / duration);

            yield return null;
        }
    }

    IEnumerator LowLightOuterRingColor()
    {
        float duration = 0.1f;

        while (time > 0.0001f)
        {
            // Clamped to 0..1 and blended by time/duration, so 0.05 gives a colour halfway between
            // rest and blink.
            time = Mathf.Clamp01(time - Time.deltaTime);

            OuterRingSprite.Color = Color.Lerp(originalColor, BlinkColor, time / duration);

            yield return null;
        }
    }

}
