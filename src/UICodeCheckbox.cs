using UnityEngine;

/// <summary>
/// A checkbox set from code: the filled sprite shows when checked.
/// </summary>
public class UICodeCheckbox : MonoBehaviour
{
	public UISprite FilledSprite;

	public void SetState(bool state)
	{
		gameObject.SetActive(true);
		FilledSprite.alpha = state ? 1f : 0f;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
