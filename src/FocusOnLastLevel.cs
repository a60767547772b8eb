/*
 * Scrolls the level-select panel to the level the player should look at next, easing the panel
 * along a curve. In adventure it goes from the previous (or parent) level's button to the first
 * unlocked, uncompleted level that fits the last-unlocked rule; failing that it jumps to the last
 * played level. In time attack it jumps to the last played time-attack level. Move and MoveTo can
 * also be called from outside and cancel any scroll already running.
 */
using System.Collections;
using UnityEngine;

public class FocusOnLastLevel : MonoBehaviour
{
	public AnimationCurve MoveCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

	public float MoveDuration = 0.7f;

	private UILevelButton[] levelButtons;

	private UIDraggablePanel _panel;

	private IEnumerator Start()
	{
		// Start runs as a coroutine and waits for the end of the first frame before it looks up
		// the level buttons.
		yield return new WaitForEndOfFrame();
		levelButtons = Object.FindObjectsOfType(typeof(UILevelButton)) as UILevelButton[];
		_panel = GetComponent<UIDraggablePanel>();
		if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.Adventure)
		{
			Level focusLevel = null;
			for (int i = 0; i < levelButtons.Length; i++)
			{
				Level candidate = levelButtons[i].Level;
				// A level qualifies when no adventure level has been played yet, or when it is the
				// one most recently unlocked; the first button that fits wins.
				if (candidate.HasBeenUnlocked && !candidate.HasBeenCompleted && (SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedAdventureLevel == null || SingletonMonobehaviour<LevelSelectManager>.Instance.LastUnlockedLevel == candidate))
				{
					focusLevel = candidate;
					break;
				}
			}
			if (focusLevel != null)
			{
				Level previousLevel = focusLevel.Previous;
				if (previousLevel == null)
				{
					previousLevel = focusLevel.Parent;
				}
				if (previousLevel != null)
				{
					Vector3 previousPosition = LevelToButton(previousLevel).transform.position;
					Vector3 focusPosition = LevelToButton(focusLevel).transform.position;
					focusPosition.z = previousPosition.z;
					// Panel offsets are the negated button positions less this object's position,
					// so the scroll starts on the previous level and ends on the focus level.
					Move(-previousPosition - transform.position, -focusPosition - transform.position);
				}
			}
			else if (SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedAdventureLevel != null)
			{
				Vector3 lastPlayedOffset = -LevelToButton(SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedAdventureLevel).transform.position - transform.position;
				// Giving the same offset for both ends makes a jump with no visible easing.
				Move(lastPlayedOffset, lastPlayedOffset);
			}
		}
		else if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.TimeAttack && SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedTimeAttackLevel != null)
		{
			Vector3 lastPlayedOffset = -LevelToButton(SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedTimeAttackLevel).transform.position - transform.position;
			Move(lastPlayedOffset, lastPlayedOffset);
		}
	}

	public void MoveTo(Vector3 to)
	{
		// The move starts from no offset and ends at the negated target position.
		Move(Vector3.zero, -to);
	}

	public void Move(Vector3 from, Vector3 to)
	{
		StopAllCoroutines();
		StartCoroutine(DoMove(from, to));
	}

	private IEnumerator DoMove(Vector3 from, Vector3 to)
	{
		float time = 0f;
		Vector3 oldMove = Vector3.zero;
		// The panel gets only the change since the last frame, so the sum of all moves equals the
		// final Lerp value; the first step includes the whole from offset.
		while (time < MoveDuration)
		{
			time += Time.deltaTime;
			Vector3 move = Vector3.Lerp(from, to, MoveCurve.Evaluate(time / MoveDuration));
			move.z = 0f;
			_panel.MoveAbsolute(move - oldMove);
			oldMove = move;
			yield return null;
		}
	}

	private UILevelButton LevelToButton(Level l)
	{
		for (int i = 0; i < levelButtons.Length; i++)
		{
			if (levelButtons[i].Level == l)
			{
				return levelButtons[i];
			}
		}
		return null;
	}
}
