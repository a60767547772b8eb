/*
 * A star pickup adds its points when picked up. On slow devices it vanishes at once; otherwise it
 * shrinks over one second and shows a collected effect. Pickup lets other code collect the star
 * directly and choose between the two.
 */
using UnityEngine;
using System.Collections;

public class StarPickup : PointsPickup
{
    public AnimationCurve ShrinkCurve;
    private SSESpriteAnimation _spriteAnim;

    protected override void Start()
    {
        base.Start();

        _spriteAnim = _localGameObject.GetComponent<SSESpriteAnimation>();
    }

    protected override void OnPickUp(Collider other)
    {
		base.OnPickUp(other);

        if (Multiplatform.Current.IsSlowDevice)
        {
            _localGameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(DoShrinkAnimation());
            SingletonMonobehaviour<StarCollectedPool>.Instance.Pop(_localTransform.position);
        }
    }

    public void Pickup(Collider other, bool shrink)
    {
        // This calls the PointsPickup version, so points and sound are given without the trigger
        // path's slow-device check.
        base.OnPickUp(other);

        if (shrink)
        {
            StartCoroutine(DoShrinkAnimation());
            SingletonMonobehaviour<StarCollectedPool>.Instance.Pop(_localTransform.position);
        }
        else
        {
            _localGameObject.SetActive(false);
        }
    }

    public Transform LocalTransform
    {
        get { return _localTransform; }
    }

    IEnumerator DoShrinkAnimation()
    {
        float current = 0;
        const float length = 1;

        Vector3 startSize = _localTransform.localScale;
        // The draw depth is lowered by 40 for the shrinking star.
        _spriteAnim.Depth -= 40;
        while (current < length)
        {
            current += Time.deltaTime;

            Vector3 size = startSize * ShrinkCurve.Evaluate(current);
            // Only x and y are scaled by the curve, which is sampled at elapsed seconds from 0 to
            // 1.
            size.z = 1;
            _localTransform.localScale = size;
            yield return null;
        }

        _localGameObject.SetActive(false);
    }
}
