/*
 * Drives a diamond-priced lock between two level buttons on the level-select map. Start hides the
 * dotted path and the lock, then shows the path if the target level is already open, or plays the
 * dots and fades the lock in if the required level is done. Clicking in adventure spends diamonds
 * to open the level, scrolls the map to it, awards achievements and sends an analytics event;
 * without enough diamonds the lock shakes. While selected the lock pulses in scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class LevelLock : MonoBehaviour
{
	public UILevelButton RequiredCompletedLevel;

	public UILevelButton LevelToUnlock;

	public int CostsDiamonds;

	public UILabel Label;

	public UISprite LockTop;

	public UISprite LockBottom;

	public UISprite DiamondIcon;

	public UISprite LabelBG;

	public Animation Animations;

	public UISprite NewIcon;

	public UITweener NewComeInAnim;

	public UITweener NewBounceAnim;

	public GameObject DotsLine;

	public AudioClip UnlockSound;

	public AudioClip LockSound;

	/// <summary>
	/// Tweeners under DotsLine; stays null when DotsLine is not set, so each use is guarded by that
	/// null check.
	/// </summary>
	private UITweener[] dots;

	private bool isSelected;

	private void Start()
	{
		if (DotsLine != null)
		{
			dots = DotsLine.GetComponentsInChildren<UITweener>();
		}
		HidePath();
		HideLock();
		// A level already open keeps only its path; a level not yet open whose prerequisite is
		// done gets the animated reveal; otherwise the lock stays hidden.
		if (LevelToUnlock.Level.HasBeenUnlocked)
		{
			ShowPath();
		}
		else if (RequiredCompletedLevel.Level.HasBeenCompleted)
		{
			AnimatePath();
			NewComeInAnim.Play(true);
			NewBounceAnim.Play(true);
		}
		// With CostsDiamonds 5 this reads "X 5".
		Label.text = "X " + CostsDiamonds.ToString();
		if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.TimeAttack && LevelToUnlock.Level.HasBeenUnlocked)
		{
			HideLock();
		}
	}

	private void OnClick()
	{
		if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.Adventure && !LevelToUnlock.Level.HasBeenUnlocked && RequiredCompletedLevel.Level.HasBeenCompleted)
		{
			// The unlock steps run only when the wallet call reports that the diamonds were taken.
			if (SingletonMonobehaviour<ScoreManager>.Instance.RemoveDiamondsFromWallet(CostsDiamonds))
			{
				Animations.Play("LevelLock_Unlock");
				StartCoroutine(DoFadeOutDiamonds());
				LevelToUnlock.Level.HasBeenUnlocked = true;
				LevelToUnlock.Unlock();
				// Recording this level lets the focus logic pick it on the next visit to the map.
				SingletonMonobehaviour<LevelSelectManager>.Instance.LastUnlockedLevel = LevelToUnlock.Level;
				FocusOnLastLevel focusOnLastLevel = Object.FindObjectOfType(typeof(FocusOnLastLevel)) as FocusOnLastLevel;
				focusOnLastLevel.MoveTo(LevelToUnlock.transform.position);
				SingletonMonobehaviour<AchievementManager>.Instance.The_Curious_One();
				SingletonMonobehaviour<AchievementManager>.Instance.All_Locks_Unlocked();
				SingletonMonobehaviour<AudioManager>.Instance.PlayFX(UnlockSound);
				// The lock graphics are hidden only once the unlock clip has finished, and
				// selection then moves to the level button.
				StartCoroutine(WaitAndHide(Animations["LevelLock_Unlock"].length));
				string openedEventName = "Lock Opened";
				Dictionary<string, object> openedEventData = new Dictionary<string, object>();
				openedEventData.Add("Lock to level", LevelToUnlock.Level.FullIndex);
				openedEventData.Add("Diamonds left", SingletonMonobehaviour<ScoreManager>.Instance.DiamondsInWallet);
				openedEventData.Add("Platform", Multiplatform.Current.Store);
				RejectedAnalytics.CustomEvent(openedEventName, openedEventData);
			}
			else
			{
				Animations.Play("LevelLock_Shake");
				SingletonMonobehaviour<AudioManager>.Instance.PlayFX(LockSound);
				string closedEventName = "Lock Closed";
				Dictionary<string, object> closedEventData = new Dictionary<string, object>();
				closedEventData.Add("Lock to level", LevelToUnlock.Level.FullIndex);
				closedEventData.Add("Diamonds left", SingletonMonobehaviour<ScoreManager>.Instance.DiamondsInWallet);
				closedEventData.Add("Platform", Multiplatform.Current.Store);
				RejectedAnalytics.CustomEvent(closedEventName, closedEventData);
			}
		}
		isSelected = false;
	}

	private void OnSelect(bool state)
	{
		// Selecting the lock of an open level hands selection straight to that level's button.
		if (state && LevelToUnlock.Level.HasBeenUnlocked)
		{
			UICamera.selectedObject = LevelToUnlock.gameObject;
		}
		isSelected = state;
		if (!isSelected)
		{
			Animations.transform.localScale = Vector3.one;
		}
	}

	private void Update()
	{
		if (isSelected)
		{
			// PingPong over 0.6 s makes the scale swing between 1 and 1.3 and back every 1.2
			// seconds.
			Vector3 localScale = Vector3.one * (1f + Mathf.PingPong(Time.time, 0.6f) * 0.5f);
			Animations.transform.localScale = localScale;
		}
	}

	private IEnumerator WaitAndHide(float duration)
	{
		yield return new WaitForSeconds(duration);
		UICamera.selectedObject = LevelToUnlock.gameObject;
		HideLock();
	}

	private void HideLock()
	{
		NewIcon.alpha = 0f;
		LabelBG.alpha = 0f;
		Label.alpha = 0f;
		DiamondIcon.alpha = 0f;
		LockTop.GetComponent<WidgetAlpha>().alpha = 0f;
		LockBottom.GetComponent<WidgetAlpha>().alpha = 0f;
	}

	private void AnimatePath()
	{
		StartCoroutine(DoAnimatePath());
	}

	private IEnumerator DoAnimatePath()
	{
		if (DotsLine != null)
		{
			float waitTime = 0f;
			for (int i = 0; i < dots.Length; i++)
			{
				// Waits for the slowest dot: with durations of 0.3 and delays 0, 0.1 and 0.2, the
				// lock fades in after 0.5 seconds.
				float dotTime = dots[i].duration + dots[i].delay;
				if (dotTime > waitTime)
				{
					waitTime = dotTime;
				}
				dots[i].Play(true);
			}
			yield return new WaitForSeconds(waitTime);
		}
		float time = 0f;
		float duration = 0.4f;
		WidgetAlpha lockBottomAlpha = LockBottom.GetComponent<WidgetAlpha>();
		WidgetAlpha lockTopAlpha = LockTop.GetComponent<WidgetAlpha>();
		AnimationCurve curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		// Eases every part of the lock from 0 to 1 over 0.4 s in scaled time.
		while (time < duration)
		{
			time += Time.deltaTime;
			float alpha = curve.Evaluate(time / duration);
			NewIcon.alpha = alpha;
			LabelBG.alpha = alpha;
			Label.alpha = alpha;
			DiamondIcon.alpha = alpha;
			lockBottomAlpha.alpha = alpha;
			lockTopAlpha.alpha = alpha;
			yield return null;
		}
	}

	private IEnumerator DoFadeOutDiamonds()
	{
		float time = 0f;
		float duration = 0.5f;
		while (time < duration)
		{
			time += Time.deltaTime;
			// Fades only the price parts, not the lock halves, which the unlock clip handles.
			float alpha = Mathf.Lerp(1f, 0f, time / duration);
			NewIcon.alpha = alpha;
			DiamondIcon.alpha = alpha;
			Label.alpha = alpha;
			LabelBG.alpha = alpha;
			yield return null;
		}
	}

	private void ShowPath()
	{
		if (DotsLine != null)
		{
			for (int i = 0; i < dots.Length; i++)
			{
				// Sizing the dots to their pixel size undoes the zero scale set by HidePath.
				dots[i].GetComponent<UISprite>().MakePixelPerfect();
			}
		}
	}

	private void HidePath()
	{
		if (DotsLine != null)
		{
			for (int i = 0; i < dots.Length; i++)
			{
				dots[i].transform.localScale = Vector3.zero;
			}
		}
	}
}
