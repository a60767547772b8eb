/*
 * Drives two child trail renderers, only one of which is shown at a time, and tints the shown
 * trail through the "_AddHue" material float. AnimateTo blends the hue to a target, holds, then
 * blends back to the starting hue. SwitchTrails hands the current material to the other renderer
 * so the tint carries over.
 */
using System.Collections;

using UnityEngine;

public class Trail : MonoBehaviour
{
    private TrailRenderer _trailRenderer1, _trailRenderer2;

    TrailRenderer _trailRenderer;
    Material _material;

    public AnimationCurve BlendInCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    public float BlendInDuration = .8f;

    public float _currentHue;
    float _defaultHue;

    const string HUE_PROPERTY = "_AddHue";

    void Start()
    {
        var trailRenderers = GetComponentsInChildren<TrailRenderer>();
        // Needs at least two TrailRenderer children, taken in the order GetComponentsInChildren
        // returns them.
        _trailRenderer1 = trailRenderers[0];
        _trailRenderer2 = trailRenderers[1];
        _trailRenderer = _trailRenderer1;

        _trailRenderer2.enabled = false;
        // Reading material gives the first renderer its own instance, which then is also its
        // sharedMaterial. SwitchTrails copies that instance to the other renderer, and OnDestroy
        // destroys it.
        _material = _trailRenderer.material;
        _defaultHue = _currentHue = _material.GetFloat(HUE_PROPERTY);
    }

    void OnDestroy()
    {
        Destroy(_material);
    }

    public void AnimateTo(float hue, float inTime)
    {
        StopAllCoroutines();
        // Stopping the running blend lets fromHue pick up from _currentHue, so an interrupted
        // blend continues from the hue it reached.
        StartCoroutine(DoBlendInAndReset(hue, inTime, _defaultHue, .7f));
    }

    IEnumerator DoBlendInAndReset(float blendInHue, float blendInTime, float resetHue, float resetTime)
    {
        yield return StartCoroutine(DoBlending(blendInHue, blendInTime));
        yield return StartCoroutine(DoBlending(resetHue, resetTime));
    }

    IEnumerator DoBlending(float toHue, float duration)
    {
        float time = 0f;
        float fromHue = _currentHue;

        // The blend always takes BlendInDuration, whatever duration is passed. The remainder is a
        // hold: for example, AnimateTo(h, 2) blends for 0.8 s and then holds for 1.2 s.
        while (time < BlendInDuration)
        {
            time += Time.deltaTime;
            float value = Mathf.Lerp(fromHue, toHue, BlendInCurve.Evaluate(time / BlendInDuration));
            _material.SetFloat(HUE_PROPERTY, value);
            _currentHue = value;
            yield return null;
        }

        yield return new WaitForSeconds(duration - BlendInDuration);
    }

    public void Show()
    {
        // Show and Hide act only on the renderer currently selected by SwitchTrails.
        _trailRenderer.enabled = true;
    }

    public void Hide()
    {
        _trailRenderer.enabled = false;
    }

    public void SwitchTrails()
    {
        var prev = _trailRenderer;
        if (_trailRenderer == _trailRenderer1)
        {
            _trailRenderer = _trailRenderer2;
        }
        else
        {
            _trailRenderer = _trailRenderer1;
        }

        _trailRenderer.sharedMaterial = prev.sharedMaterial;

        prev.enabled = false;
        _trailRenderer.enabled = true;
    }
}
