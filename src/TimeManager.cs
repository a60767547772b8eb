/*
 * Counts elapsed time while running and shows the seconds left of CountdownTimeInSeconds in
 * TimeLabel, rounded up.
 */
using UnityEngine;

public class TimeManager : SingletonMonobehaviour<TimeManager>
{
	public UILabel TimeLabel;
	public int CountdownTimeInSeconds = 60;
	
	private float _currentTime;
	
	private bool _isCountdownBegun;
	
	private void Start()
	{

	}
	
	private void Update()
	{
		if(_isCountdownBegun)
		{
			_currentTime += Time.deltaTime;
			UpdateLabel();
		}
	}
	
	public void StartCountdown()
	{
		_isCountdownBegun = true;
	}

	public void StopCountdown()
	{
		_isCountdownBegun = false;
	}

	public void Reset()
	{
		_isCountdownBegun = false;
		_currentTime = 0.0f;
		UpdateLabel();
	}

	private void UpdateLabel()
	{
		// Rounding up shows 60 until a full second has passed; once elapsed time exceeds the
		// countdown, the label shows negative numbers.
		TimeLabel.text = Mathf.CeilToInt(CountdownTimeInSeconds - _currentTime).ToString();
	}
}
