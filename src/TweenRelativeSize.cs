using UnityEngine;

/// <summary>
/// Tweens the relative size of the UIStretch on the same object.
/// </summary>
[RequireComponent(typeof(UIStretch))]
public class TweenRelativeSize : UITweener
{
	public Vector2 from = Vector2.one;
	public Vector2 to = Vector2.one;

	private UIStretch _stretch;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (_stretch == null)
			_stretch = GetComponent<UIStretch>();

		_stretch.relativeSize = Vector2.Lerp(from, to, factor);
	}
}
