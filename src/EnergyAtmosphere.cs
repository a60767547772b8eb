/*
 * Turns an atmosphere into an energy source with a fixed total. While the UFO is grabbed, it
 * refills energy each frame and greys the planet material by the fraction used. A looping charge
 * sound plays only while energy remains. energyUsed is never reset, so once drained the planet
 * stays grey and silent.
 */
using UnityEngine;

public class EnergyAtmosphere : AnimatedAtmosphere
{
    public float EnergyPerSecond = 10;
    public float EnergyToGive = 100;
    public float EnergyPerSecondReleased = 20;
    public AudioClip EnergyChargeSound;

    /// <summary>
    /// This value runs from 0 up to EnergyToGive and is the only state deciding whether energy
    /// remains.
    /// </summary>
    private float energyUsed = 0;
    private Material EnergyMaterial;
    public SSESprite Planet;

    protected override void Start()
    {
        base.Start();

        Color HighlightInner = originalColor;
        HighlightInner.a = 0.25f;

        InnerRingSprite1.Color = HighlightInner;
        InnerRingSprite2.Color = HighlightInner;

        HighlightInner.a = 0.5f;
        OuterRingSprite.Color = HighlightInner;

        EnergyMaterial = Planet.GetComponent<Renderer>().material;

        SpriteInfo spriteInfo = Planet.Atlas.GetSpriteInfo(Planet.Id);
        // The shader receives the sprite's atlas rectangle as x, y, width and height.
        EnergyMaterial.SetVector("_AtlasUV", new Vector4(spriteInfo.UV.x, spriteInfo.UV.y, spriteInfo.UV.width, spriteInfo.UV.height));

        EnergyMaterial.SetFloat("_Greyness", 0);
    }

    public override void OnGrabbed(UFO byUfo)
    {
        base.OnGrabbed(byUfo);

		// A drained planet starts no sound and gives no achievement.
		if(energyUsed < EnergyToGive)
        {
            SingletonMonobehaviour<AudioManager>.Instance.PlayContinuesFX(this, EnergyChargeSound, 1f);
            SingletonMonobehaviour<AchievementManager>.Instance.RedBull();
        }
    }

    public override void WhileGrabbed(UFO byUfo)
    {
        base.WhileGrabbed(byUfo);

        if (!Mathf.Approximately(energyUsed, EnergyToGive))
        {
            // With 10 per second and 100 to give, a full drain takes 10 s.
            float energyDelta = EnergyPerSecond * Time.deltaTime;
            SingletonMonobehaviour<EnergyManager>.Instance.Refill(energyDelta);
            // Clamping lets the Approximately checks reach equality. For example, after 5 s at 10
            // per second, energyUsed is 50 and greyness is 0.5.
            energyUsed = Mathf.Clamp(energyUsed + energyDelta, 0, EnergyToGive);
            EnergyMaterial.SetFloat("_Greyness", energyUsed / EnergyToGive);
        }

        if (Mathf.Approximately(energyUsed, EnergyToGive))
        {
            SingletonMonobehaviour<AudioManager>.Instance.StopContinuesFX(this);
        }
    }

    public override void OnReleased(UFO byUfo)
    {
        base.OnReleased(byUfo);

        SingletonMonobehaviour<AudioManager>.Instance.StopContinuesFX(this);
    }
}
