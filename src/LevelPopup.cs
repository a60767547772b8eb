/*
 * Shows a popup beside the selected level button with the level's name, preview and best score or
 * best time for the current mode. ShowFor decides whether to show anything; DoShow fills the
 * labels and plays the tween forward, and Hide plays it back. While a target is set, Update keeps
 * the popup on the button's popup anchor and the press-to-play marker on the button. Clicking the
 * popup loads the level if the full game is bought, otherwise it starts the purchase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelPopup : MonoBehaviour
{
	public UILabel NameLabel;

	public UILabel PrefixLabel;

	public UILabel ScoreLabel;

	public UISprite Preview;

	public UITweener Tween;

	public LevelSelectState State;

	public Transform PressToPlay;

	private UILevelButton levelButton;

	private Transform levelTransform;

	private bool isOpen;

	private Transform target;

	private Transform localTransform;

	private void Awake()
	{
		localTransform = transform;
		// Awake starts the popup closed before any button asks for it.
		Hide();
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (target != null)
		{
			localTransform.position = target.position;
			PressToPlay.position = levelTransform.position;
		}
	}

	public void ShowFor(UILevelButton button)
	{
		levelButton = button;
		levelTransform = button.transform;
		Level level = button.Level;
		// Locked levels and buttons with no popup anchor close the popup instead.
		if (!level.HasBeenUnlocked || button.PopUpPosition == null)
		{
			Hide();
			return;
		}
		if (isOpen)
		{
			StopAllCoroutines();
			// When already open, the popup closes and the new content waits for the current tween
			// time so the swap happens after it closes.
			Tween.Play(false);
			// tweenFactor is how far the tween has run, so with a 0.3 s duration at factor 1 the
			// new content appears 0.3 s later.
			StartCoroutine(DoShow(button.PopUpPosition, levelButton, Tween.duration * Tween.tweenFactor));
		}
		else
		{
			StopAllCoroutines();
			StartCoroutine(DoShow(button.PopUpPosition, levelButton, 0f));
		}
	}

	public void Hide()
	{
		StopAllCoroutines();
		// Unity cannot start a coroutine on an inactive object, so an inactive popup is left as it
		// is.
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(DoHide());
		}
	}

	private IEnumerator DoHide()
	{
		Tween.Play(false);
		yield return new WaitForSeconds(Tween.delay + Tween.duration);
		isOpen = false;
	}

	private IEnumerator DoShow(Transform position, UILevelButton button, float overXSeconds)
	{
		levelButton = button;
		Level level = button.Level;
		yield return new WaitForSeconds(overXSeconds);
		target = position;
		string levelText = level.Name.ToUpperInvariant();
		Color levelTextColor = Color.white;
		string prefixLabelText = string.Empty;
		string scoreLabelText = string.Empty;
		switch (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode)
		{
		case GameMode.Adventure:
		default:
			prefixLabelText = "BEST SCORE:";
			scoreLabelText = level.Highscore + string.Empty;
			break;
		case GameMode.TimeAttack:
			prefixLabelText = "BEST TIME:";
			// A best time of zero or below counts as no time recorded.
			if (Mathf.Approximately(0f, level.BestTime) || level.BestTime < 0f)
			{
				scoreLabelText = "NOT SET";
			}
			else
			{
				scoreLabelText = ScoreManager.TimeToText(level.BestTime);
			}
			break;
		}
		// Level index 14 is where the unbought game stops; its popup shows a green purchase prompt
		// and no score.
		if (level.Index == 14 && !IAPManager.HasBoughtFullGame)
		{
			levelText = "BUY GAME TO CONTINUE";
			levelTextColor = Color.green;
			prefixLabelText = string.Empty;
			scoreLabelText = string.Empty;
		}
		NameLabel.color = levelTextColor;
		NameLabel.text = levelText;
		PrefixLabel.text = prefixLabelText;
		ScoreLabel.text = scoreLabelText;
		Preview.spriteName = level.PreviewImage.ToString();
		Preview.MakePixelPerfect();
		Tween.Play(true);
		isOpen = true;
		yield return new WaitForSeconds(Tween.delay + Tween.duration);
	}

	private void OnClick()
	{
		if (IAPManager.HasBoughtFullGame)
		{
			// Loading a level at index 14 or above sends a play event first.
			if (levelButton.Level.Index >= 14)
			{
				string playEventName = "Play bought level";
				Dictionary<string, object> playEventData = new Dictionary<string, object>();
				playEventData.Add("Has bought game", IAPManager.HasBoughtFullGame);
				playEventData.Add("Platform", Multiplatform.Current.Store);
				RejectedAnalytics.CustomEvent(playEventName, playEventData);
			}
			State.LoadLevel(levelButton.Level);
			return;
		}
		string buyEventName = "Buy IAP Clicked";
		Dictionary<string, object> buyEventData = new Dictionary<string, object>();
		buyEventData.Add("Location", "Level Select");
		buyEventData.Add("Platform", Multiplatform.Current.Store);
		RejectedAnalytics.CustomEvent(buyEventName, buyEventData);
		SingletonMonobehaviour<IAPManager>.Instance.BuyFullGameIAP();
	}
}
