/*
 * Colours a planet and its atmosphere rings from two colours. Because it runs in edit mode too,
 * changes show in the editor. It requires children named InnerRing1, InnerRing2 and OuterRing
 * under the AnimatedAtmosphere.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlanetSettings : MonoBehaviour {
	public Color HSLColor = new Color(0.5f, 0.5f, 0.5f, 1);
	public Color AtmosphereColor = Color.white;

	void Start () 
	{
		PlanetBase planet = GetComponentInChildren<PlanetBase>();
		SSESprite planetSprite = planet.GetComponent<SSESprite>();
		planetSprite.Color = HSLColor;
		
		SSESprite innerRingSprite1 = planet.GetComponentInChildren<AnimatedAtmosphere>().transform.Find("InnerRing1").GetComponent<SSESprite>();
		SSESprite innerRingSprite2 = planet.GetComponentInChildren<AnimatedAtmosphere>().transform.Find("InnerRing2").GetComponent<SSESprite>();
		SSESprite outerRingSprite = planet.GetComponentInChildren<AnimatedAtmosphere>().transform.Find("OuterRing").GetComponent<SSESprite>();
		
		// The inner rings get alpha 0.25 and the outer ring alpha 0.5, matching the alphas
		// AnimatedAtmosphere.Start uses.
		Color HighlightInner = AtmosphereColor;
		HighlightInner.a = 0.25f;
        innerRingSprite1.Color = HighlightInner;
        innerRingSprite2.Color = HighlightInner;
		
		HighlightInner.a = 0.5f;
        outerRingSprite.Color = HighlightInner;
	}
}
