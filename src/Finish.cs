using UnityEngine;

/// <summary>
/// The end of a level; crossing it with the craft raises FinishedCrossed once.
/// </summary>
public class Finish : TriggerBase
{
	public LevelType FinishType = LevelType.Normal;

	public System.Action<Finish> FinishedCrossed;

	private bool _isCrossed;

	protected override void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Ufo" || _isCrossed)
			return;

		_isCrossed = true;

		if (FinishedCrossed != null)
		{
			FinishedCrossed(this);
		}
	}

	public Transform LocalTransform
	{
		get { return _localTransform; }
	}
}
