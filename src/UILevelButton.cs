using UnityEngine;

/// <summary>
/// A level's button on the map: a click selects it, a click on the selected button enters its
/// level. It shows locked until its level is unlocked.
/// </summary>
public class UILevelButton : MonoBehaviour
{
	public Level Level;
	public Transform PopUpPosition;
	public LevelSelectView View;
	public GameObject LockedSprite;

	public static UILevelButton LastSelectedButton;

	private bool _isSelected;

	void Start()
	{
		LockedSprite.SetActive(!Level.HasBeenUnlocked);
	}

	void OnClick()
	{
		if (_isSelected)
		{
			// A locked level is never entered.
			if (Level.HasBeenUnlocked)
				View.OnLevelEnter(this);
			return;
		}

		UICamera.selectedObject = gameObject;
	}

	void OnSelect(bool state)
	{
		if (state)
			Set(true);
		else
			_isSelected = false;
	}

	public void Set(bool selected)
	{
		_isSelected = selected;

		if (selected)
		{
			LastSelectedButton = this;
			View.OnLevelSelect(this);
		}
		else
		{
			View.OnDeselectAllLevels(this);
		}
	}

	public void Unlock()
	{
		LockedSprite.SetActive(false);
	}
}
