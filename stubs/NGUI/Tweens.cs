// Stand-in for NGUI's tweens: UITweener and the tweens the game names; they advance over their duration and apply each frame.
using UnityEngine;

/// <summary>
/// Moves a factor between its start pose (0) and its end pose (1) over its duration, once its delay
/// has passed, and hands it to the tween each frame. The interface runs in real time, so its tweens
/// go on while the game's time is stopped or slowed.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;

	float _progress;
	bool _towardsEnd = true;
	float _delayEndsAt = -1f;

	public float tweenFactor { get { return _progress; } }

	public bool isPlayingForward { get { return _towardsEnd; } }

	void Update()
	{
		if (_delayEndsAt < 0f) _delayEndsAt = Time.realtimeSinceStartup + delay;
		if (Time.realtimeSinceStartup < _delayEndsAt) return;

		float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
		_progress += _towardsEnd ? step : -step;
		bool ended = false;
		if (_progress > 1f || _progress < 0f)
		{
			if (style == Style.Loop) _progress -= Mathf.Floor(_progress);
			else if (style == Style.PingPong)
			{
				// Bounces off the end it went past and heads back.
				_progress = _progress > 1f ? 2f - _progress : -_progress;
				_towardsEnd = !_towardsEnd;
			}
			else
			{
				_progress = Mathf.Clamp01(_progress);
				ended = true;
			}
		}
		Sample(_progress, ended);
		if (ended) enabled = false;
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	/// <summary>Runs from where it stands towards the end pose (forward) or back to the start pose.</summary>
	public void Play(bool forward)
	{
		_towardsEnd = forward;
		enabled = true;
	}

	/// <summary>Back to the pose it starts from in its current direction; its delay counts again.</summary>
	public void Reset()
	{
		_progress = _towardsEnd ? 0f : 1f;
		_delayEndsAt = -1f;
		Sample(_progress, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>The tween of that type on the object (added when missing), started afresh towards its end.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.style = Style.Once;
		tween._towardsEnd = true;
		tween._progress = 0f;
		tween._delayEndsAt = -1f;
		tween.enabled = true;
		return tween;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = Mathf.Lerp(from, to, factor);
	}
}

/// <summary>Tints the widget on its object, or the first one below it.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null) widget.color = Color.Lerp(from, to, factor);
	}

	/// <summary>Tints from the widget's present colour to the given one.</summary>
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = Begin<TweenColor>(go, duration);
		UIWidget widget = go.GetComponentInChildren<UIWidget>();
		tween.from = widget != null ? widget.color : color;
		tween.to = color;
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}
