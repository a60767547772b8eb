/*
 * In-game HUD that shows score, best score, orbs, multipliers and energy, and sends pause and menu
 * clicks to AdventureState. Open sets up orbs, multipliers and the energy bar only when coming
 * from AdventureStartState, and plays the move-in tweens unless the level is a tutorial. AddOrb
 * starts MoveOrb, which flies an orb animation to its HUD slot and then marks the slot.
 * isHUDOrbMoving and movingOrb let Close complete a flight still in progress. The energy methods
 * switch EnergyLowTween and EnergyChargingTween between one-shot and ping-pong styles.
 */
using UnityEngine;


public class AdventureView : GUIView
{
	public AdventureState State;
	public UISlider EnergyLevel;
	public UILabel ScoreLabel;
	public Animation ScoreChangeAnimation;
	public UILabel BestScoreLabel;
	public UITweener[] MoveInAnimations;
	public UICodeCheckbox[] HUDOrbs;
	public UITable PowerUpTable;
	public GameObject Multiplier2x;
	public GameObject Multiplier4x;
	public GameObject Multiplier6x;
	public GameObject Multiplier8x;	
	public UISprite EnergyChargingBackground;
	public UITweener EnergyChargingTween;	
	public UISprite EnergyLowBackground;
	public UITweener EnergyLowTween;
	public GameObject EnergyBar;
	public GameObject AllScoresParent;
	public OrbCollectedAnimation[] OrbAnimation;
	public float OrbMoveDduration = 1.5f;
	public AnimationCurve OrbMoveCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
	public AudioClip OrbCollected;	
	public Transform PauseButton;
	private bool isHUDOrbMoving;
	private OrbId movingOrb;	
	
	#region Public Methods
	
    public override void Open(State oldState)
	{
        base.Open(oldState);
        
        // The reset below runs only on entry from the start state; entering from any other state
        // leaves orbs, multipliers and the energy bar as they were.
        if(oldState is AdventureStartState)
        {
            if(LevelSettings.Instance.CurrentLevel.HasOrbs)
            {
                for (int index = 0; index < this.HUDOrbs.Length; index++)
				{
					this.ShowOrb(index, false);
				}
				
				// Orbs the level has already recorded are shown at half alpha; each OrbsFound
				// value is cast to int and used as an index into HUDOrbs.
				for (int index = 0; index < LevelSettings.Instance.CurrentLevel.OrbsFound.Length; index++)
				{
                    int orbIndex = (int)LevelSettings.Instance.CurrentLevel.OrbsFound[index];
					this.ShowOrb(orbIndex, true);
                    this.HUDOrbs[orbIndex].FilledSprite.alpha = 0.5f;
				}
            }
            
            else
            {
                for (int index = 0; index < this.HUDOrbs.Length; index++)
				{
					this.HUDOrbs[index].gameObject.SetActive(false);
				}
            }
			
			this.Multiplier2x.SetActive(false);
			this.Multiplier4x.SetActive(false);
			this.Multiplier6x.SetActive(false);
			this.Multiplier8x.SetActive(false);
			
			this.EnergyBar.SetActive(LevelSettings.Instance.EnergyEnabled);
		}
		
		// Unlike the block above, this runs on every Open; with no energy bar the pause button
		// moves to a fixed spot.
		if(!LevelSettings.Instance.EnergyEnabled)
		{
            Vector3 pos = this.PauseButton.localPosition;
			pos.x = 150f;
            pos.y = -163f;
            this.PauseButton.localPosition = pos;
		}
		
		if(!LevelSettings.Instance.IsTutorial)
		{		
			for(int index = 0; index < this.MoveInAnimations.Length; index++)
			{
				this.MoveInAnimations[index].Play(true);
			}		
		}

        
	}

	public override void Close()
	{
		// If an orb is still in flight, its slot is marked and its animation reset so the orb
		// still shows after the view closes.
		if (this.isHUDOrbMoving)
		{
			ShowOrb((int)this.movingOrb, true);
			this.OrbAnimation[(int)this.movingOrb].Reset();
		}

		base.Close();
	}

	public void SetScoreText(string score)
    {
        if (!Multiplatform.Current.IsSlowDevice)
        {
            this.ScoreChangeAnimation.Play();
        }
        this.ScoreLabel.text = score;
    }
	
	public void AddMultiplier(int multiplier)
	{ 
		switch (multiplier)
		{
			// Any value other than 4, 6 or 8, including 2, shows the 2x marker; Reposition then
			// lays out the table again so active markers close any gaps.
			default:
				this.Multiplier2x.SetActive(true);
				break;
			case 4:
				this.Multiplier4x.SetActive(true);
				break;
			case 6:
				this.Multiplier6x.SetActive(true);
				break;
			case 8:
				this.Multiplier8x.SetActive(true);
				break;
		}
		
		this.PowerUpTable.Reposition();
	}

	public void RemoveMultiplier(int multiplier)
	{ 
		switch (multiplier)
		{
			default:
				this.Multiplier2x.SetActive(false);
				break;
			case 4:
				this.Multiplier4x.SetActive(false);
				break;
			case 6:
				this.Multiplier6x.SetActive(false);
				break;
			case 8:
				this.Multiplier8x.SetActive(false);
				break;
		}
		
		this.PowerUpTable.Reposition();
	}
	
	public void AddOrb(OrbId orb, Vector2 nguiPos)
	{
		StartCoroutine(this.MoveOrb(orb, nguiPos));
	}
	
	#endregion
	
	#region Private Methods
	
	private System.Collections.IEnumerator MoveOrb(OrbId orb, Vector2 from)
	{
		// The orb is recorded before the first yield so Close can complete it if the view closes
		// mid-flight.
		this.movingOrb = orb;
		this.isHUDOrbMoving = true;
		
		int index = (int)orb;

		Vector2 to = HUDOrbs[index].transform.position;

		// Waits for the orb animation's Move coroutine to finish before marking the slot and
		// playing the sound.
		yield return StartCoroutine(this.OrbAnimation[index].Move(from, to));
		
		this.isHUDOrbMoving = false;
		
		ShowOrb(index, true);
		
		AudioManager.Instance.PlayFX(this.OrbCollected);
	}
	
	private void ShowOrb(int index, bool state)
	{
		this.HUDOrbs[index].SetState(state);
	}
	
	#endregion
	
	
	public void SetEnergyLevel(float level)
	{
		EnergyLevel.sliderValue = level;
	}
	
	public void SetEnergyLow()
	{
		// Once plays the low warning a single time; SetEnergyCritical uses PingPong so the same
		// tween keeps pulsing.
		EnergyLowTween.style = UITweener.Style.Once;
		EnergyLowTween.Play(true);
	}
	
	public void SetEnergyCritical()
	{
		EnergyLowTween.style = UITweener.Style.PingPong;
		EnergyLowTween.Play(true);
	}
	
	public void SetEnergyCharging()
	{
		// SetEnergyNormal first reverses the low warning, so the charging and low warnings never
		// play together.
		SetEnergyNormal();
		EnergyChargingTween.style = UITweener.Style.PingPong;
		EnergyChargingTween.Play(true);		
	}

	public void SetEnergyNormal()
	{
		// Both tweens are switched to Once before playing in reverse, so any ping-pong loop stops
		// once it returns.
		EnergyLowTween.style = UITweener.Style.Once;
		EnergyLowTween.Play(false);
		EnergyChargingTween.style = UITweener.Style.Once;
		EnergyChargingTween.Play(false);
	}
	
	public void SetHighScoreText(float highscore)
	{
		BestScoreLabel.text = highscore + string.Empty;
	}
	
	public void OnPauseClicked()
	{
		this.State.PauseGame();
	}

	public void OnMenuClicked()
	{
		this.State.GoToMenu();
	}
	
}
