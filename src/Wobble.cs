using UnityEngine;

/// <summary>
/// Bobs the craft's graphics gently up and down while ShouldWobble is set.
/// </summary>
public class Wobble : MonoBehaviour
{
	public float Amplitude = 5f;
	public float Speed = 3f;

	public bool ShouldWobble = true;

	private Transform _localTransform;
	private Vector3 _restPosition;
	private float _time;

	void Start()
	{
		_localTransform = transform;
		_restPosition = _localTransform.localPosition;
	}

	void Update()
	{
		// Eases back to rest when the wobble stops.
		float target = 0f;
		if (ShouldWobble)
		{
			_time += Time.deltaTime;
			target = Mathf.Sin(_time * Speed) * Amplitude;
		}

		Vector3 pos = _restPosition;
		pos.y = Mathf.Lerp(_localTransform.localPosition.y, _restPosition.y + target, ShouldWobble ? 1f : Time.deltaTime * 5f);
		_localTransform.localPosition = pos;
	}
}
