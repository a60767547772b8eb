/*
 * Tweens a transform's local rotation for NGUI's UITweener by interpolating Euler angles from
 * 'from' to 'to'. Begin starts a tween from the current rotation; a duration of zero or less jumps
 * straight to the end and disables the tween.
 */
using UnityEngine;

public class TweenRotation : UITweener
{
  public Vector3 from;
  public Vector3 to;
  private Transform mTrans;
  
  public Transform cachedTransform
  {
    get
    {
      if (this.mTrans == null)
        this.mTrans = this.transform;
      return this.mTrans;
    }
  }

  public Quaternion rotation
  {
    get
    {
      return this.cachedTransform.localRotation;
    }
    set
    {
      this.cachedTransform.localRotation = value;
    }
  }

  /// <summary>
  /// Linear Euler interpolation, not a quaternion slerp: from 350 to 10 on one axis turns 340
  /// degrees through 180, not 20 degrees.
  /// </summary>
  protected override void OnUpdate(float factor, bool isFinished)
  {
    this.cachedTransform.localEulerAngles = Vector3.Lerp(this.from, this.to, factor);
  }
  
  public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
  {
    TweenRotation tweenRotation = UITweener.Begin<TweenRotation>(go, duration);
    tweenRotation.from = tweenRotation.rotation.eulerAngles;
    tweenRotation.to = rot.eulerAngles;
    // Zero or negative duration applies the final rotation at once and disables the component, so
    // no update runs afterwards.
    if (duration <= 0f)
    {
      tweenRotation.Sample(1f, true);
      tweenRotation.enabled = false;
    }
    return tweenRotation;
  }
}
