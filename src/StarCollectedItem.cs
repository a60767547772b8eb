/*
 * A reusable star-collect effect. Use moves it to a spot, marks it busy and runs the ring
 * animation. Halfway through the ring clip it shows the star sprite animation and drives the
 * sprite material's alpha over the second half. Setting IsAvailable back to true resets everything
 * hidden, so the pool can hand the item out again.
 */
using System.Collections;

using UnityEngine;

public class StarCollectedItem : MonoBehaviour
{
    Transform _localTransform;
    public float PlayAfter = .7f;
    SSESpriteAnimation _spriteAnimation;
    Animation _ringAnimation;

    GameObject _spriteGO, _ringGO;

    Material _spriteMaterial;

    bool _isAvailable = true;

    public AnimationCurve FadeCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    void Start()
    {
        _localTransform = transform;
        _spriteAnimation = GetComponentInChildren<SSESpriteAnimation>();
        _spriteGO = _spriteAnimation.gameObject;
        _ringAnimation = GetComponentInChildren<Animation>();
        _ringGO = _ringAnimation.gameObject;

        // Reading Renderer.material gives this renderer its own material instance. Alpha changes
        // affect only this item, and OnDestroy destroys the instance.
        _spriteMaterial = GetComponentInChildren<SSESprite>().GetComponent<Renderer>().material;

        Reset();
    }

    public void Use(Vector3 atPosition)
    {
        IsAvailable = false;

        _localTransform.position = atPosition;

        StartCoroutine(DoAnimations());
    }

    IEnumerator DoAnimations()
    {
        _ringGO.SetActive(true);
        _spriteGO.SetActive(false);

        _ringAnimation.Rewind();
        _ringAnimation.Play();

        // For example, a 1-second "Collect_Ring" clip gives a 0.5 s wait, then a 0.5 s alpha ramp.
        float animHalfLength = _ringAnimation["Collect_Ring"].length / 2f;
        yield return new WaitForSeconds(animHalfLength);

        _spriteGO.SetActive(true);
        _spriteAnimation.Play(WrapMode.Once);

        float time = 0f;

        while (time < animHalfLength)
        {
            time += Time.deltaTime;
            // With the default curve the alpha rises from 0 to 1 over the second half.
            float alpha = FadeCurve.Evaluate(time / animHalfLength);
            Color c = _spriteMaterial.color;
            c.a = alpha;
            _spriteMaterial.color = c;
            yield return null;
        }

        IsAvailable = true;
    }

    public void Reset()
    {
        _spriteAnimation.Stop();
        _ringAnimation.Stop();
        _spriteMaterial.color = Color.white;
        _spriteGO.SetActive(false);
        _ringGO.SetActive(false);
    }

    public bool IsAvailable
    {
        get { return _isAvailable; }
        // Only this class sets availability, and setting it true also hides and resets the effect.
        private set
        {
            _isAvailable = value;
            if (_isAvailable)
            {
                Reset();
            }
        }
    }

    void OnDestroy()
    {
        Destroy(_spriteMaterial);
    }
}
