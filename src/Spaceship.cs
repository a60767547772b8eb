/*
 * Shows the spaceship in one of four looks: idle, flying, out of energy or crashed. Start caches
 * each look's game object from its sprite reference and then shows Idle. Change turns off every
 * look, stops the running effects and turns on the requested one with its own animation, particles
 * or coroutines. The out-of-energy look runs a half-second darkening fade and an endless red-light
 * blink. Both last until the next Change.
 */
using System.Collections;

using UnityEngine;

public class Spaceship : SingletonMonobehaviour<Spaceship>
{
    private GameObject IdleGO;
    public SSESprite IdleSprite;
    private GameObject FlyingGO;
    public SSESpriteAnimation FlyingAnim;
    private GameObject OutOfEnergyGO;
    public SSESprite OutOfEnergySprite;
    /// <summary>
    /// Target tint of the out-of-energy fade, a dark grey at full alpha.
    /// </summary>
    public Color OutOfEnergyColor = new Color(0.275f, 0.275f, 0.275f, 1f);
    private GameObject CrashedGO;
    public SSESprite CrashedSprite;
    public SSESprite[] OtherSpaceshipParts;
    public SSESprite RedLight;
    public SSESpriteAnimation CharacterCrying;
    public ParticleSystem CrashSmokinParticles;
    public ParticleSystem CrashPoefParticles;
    public Animation CrashDebrisAnimation;

    /// <summary>
    /// Shared by the fade and the blink as the easing from 0 to 1 over the Lerp.
    /// </summary>
    public AnimationCurve ColorChangeCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    void Start()
    {
        // These caches must be filled before Change runs, since Change toggles them directly.
        IdleGO = IdleSprite.gameObject;
        FlyingGO = FlyingAnim.gameObject;
        OutOfEnergyGO = OutOfEnergySprite.gameObject;
        CrashedGO = CrashedSprite.gameObject;

        Change(SpaceshipCodition.Idle);
    }

    /// <summary>
    /// Stops the OutOfEnergy fade and blink first, so they run only while that look is shown.
    /// </summary>
    public void Change(SpaceshipCodition condition)
    {
        StopAllCoroutines();
        FlyingAnim.Stop();
        CrashSmokinParticles.Stop();
        CrashPoefParticles.Stop();

        IdleGO.SetActive(false);
        FlyingGO.SetActive(false);
        OutOfEnergyGO.SetActive(false);
        CrashedGO.SetActive(false);

        switch (condition)
        {
            case SpaceshipCodition.Idle:
            // Any condition value without its own case falls through to the idle look.
            default:
                IdleGO.SetActive(true);
                break;
            case SpaceshipCodition.Flying:
                FlyingGO.SetActive(true);
                FlyingAnim.Play(WrapMode.Loop);
                break;
            case SpaceshipCodition.OutOfEnergy:
                OutOfEnergyGO.SetActive(true);
                StartCoroutine(FadeSpaceshipToBlack());
                StartCoroutine(BlinkRedLight());
                break;
            case SpaceshipCodition.Crashed:
                CrashedGO.SetActive(true);
                CrashSmokinParticles.Play();
                CrashPoefParticles.Play();
                CrashDebrisAnimation.Play("CrashDebris");
                break;
        }
    }

    IEnumerator FadeSpaceshipToBlack()
    {
        float time = 0f;
        float duration = 0.5f;

        while (time < duration)
        {
            time += Time.deltaTime;
            // With the default curve, at time 0.25 the curve gets 0.5 and gives 0.5, so the tint
            // is halfway from white to OutOfEnergyColor. The last frame can push time past 0.5,
            // and the default curve then holds its end value.
            var newColor = Color.Lerp(Color.white, OutOfEnergyColor, ColorChangeCurve.Evaluate(time / duration));
            for (int i = 0; i < OtherSpaceshipParts.Length; i++)
            {
                OtherSpaceshipParts[i].Color = newColor;
            }
            OutOfEnergySprite.Color = newColor;
            // Multiplying a Color by 1.5 scales all four channels, alpha included, so the crying
            // character stays brighter than the rest of the ship.
            CharacterCrying.Color = newColor * 1.5f;
            yield return null;
        }
    }

    IEnumerator BlinkRedLight()
    {
        float time = 0f;
        float loopTime = 0.2f;

        // The loop never ends by itself; Change's StopAllCoroutines is what ends the blink.
        while (true)
        {
            time += Time.deltaTime;
            // PingPong runs 0 to 0.2 and back; divided by the loop time the curve sees 0..1, so the
            // light fades out fully and back.
            var newColor = Color.Lerp(Color.white, Color.clear, ColorChangeCurve.Evaluate(Mathf.PingPong(time, loopTime) / loopTime));
            RedLight.Color = newColor;

            yield return null;
        }
    }
}
