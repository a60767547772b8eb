/*
 * When a gamepad or keyboard is supported, a click, press or double click on this object clears
 * the UI selection and, six frames later, selects the last selected level button again.
 */
using System.Collections;
using UnityEngine;

public class OnMissClickSelectLastLevel : MonoBehaviour
{
	private void OnClick()
	{
		WaitAndSelect();
	}

	private void OnPress(bool state)
	{
		WaitAndSelect();
	}

	private void OnDoubleClick()
	{
		WaitAndSelect();
	}

	private void WaitAndSelect()
	{
		if (Multiplatform.Current.SupportedInputTypes.Contains(InputType.Gamepad) || Multiplatform.Current.SupportedInputTypes.Contains(InputType.Keyboard))
		{
			StartCoroutine(doWaitAndSelect());
		}
	}

	private IEnumerator doWaitAndSelect()
	{
		UICamera.selectedObject = null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		UICamera.selectedObject = UILevelButton.LastSelectedButton.gameObject;
	}
}
