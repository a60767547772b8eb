/*
 * Plays the effect of a collected orb flying across the screen. Move resets every tween, turns the
 * shine on, eases the object from one point to another, then grows and shrinks it and hides the
 * shine. Move returns an enumerator, so the caller must run it as a coroutine. Start caches the
 * transform and game object and hides the effect, so Move, Reset and ShowShine need Start to have
 * run first.
 */
using System.Collections;
using UnityEngine;

public class OrbCollectedAnimation : MonoBehaviour
{
	public UITweener ShineRotator1;

	public UITweener ShineRotator2;

	public UITweener ShineScaler1;

	public UITweener ShineScaler2;

	public UITweener Highlight1;

	public UITweener Highlight2;

	public UITweener Grow;

	public float MoveDuration = 1.5f;

	public AnimationCurve MoveCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

	private Transform _localTransform;

	private GameObject _localGO;

	private void Start()
	{
		_localTransform = transform;
		_localGO = gameObject;
		Reset();
	}

	public IEnumerator Move(Vector2 from, Vector2 to)
	{
		Reset();
		ShowShine();
		float time = 0f;
		while (time < MoveDuration)
		{
			time += Time.deltaTime;
			// Only x and y follow the curve; the current depth is kept.
			float z = _localTransform.position.z;
			Vector3 position = Vector3.Lerp(from, to, MoveCurve.Evaluate(time / MoveDuration));
			position.z = z;
			_localTransform.position = position;
			yield return null;
		}
		Grow.Play(true);
		yield return new WaitForSeconds(Grow.duration);
		Grow.Play(false);
		HideShine();
	}

	public void Reset()
	{
		// Deactivates the object, then puts each tween into its starting state before rewinding
		// it.
		_localGO.SetActive(false);
		ShineRotator1.Play(true);
		ShineRotator2.Play(true);
		ShineScaler1.Play(true);
		ShineScaler2.Play(true);
		Highlight1.Play(false);
		Highlight2.Play(false);
		Grow.Play(false);
		ShineRotator1.Reset();
		ShineRotator2.Reset();
		ShineScaler1.Reset();
		ShineScaler2.Reset();
		Highlight1.Reset();
		Highlight2.Reset();
		Grow.Reset();
	}

	public void ShowShine()
	{
		Reset();
		_localGO.SetActive(true);
		ShineRotator1.Play(true);
		ShineRotator2.Play(true);
		ShineScaler1.Play(true);
		ShineScaler2.Play(true);
	}

	public void HideShine()
	{
		StartCoroutine(DoHide());
	}

	private IEnumerator DoHide()
	{
		Highlight1.Play(true);
		Highlight2.Play(true);
		ShineScaler1.Play(false);
		ShineScaler2.Play(false);
		// Waits for the shine to shrink before switching the object off.
		yield return new WaitForSeconds(ShineScaler1.duration);
		_localGO.SetActive(false);
	}
}
