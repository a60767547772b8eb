using UnityEngine;
using System.Collections;

/// <summary>
/// Collects energy changes during the frame and applies them once in LateUpdate, clamped between 0
/// and the starting level.
/// </summary>
public class EnergyManager : SingletonMonobehaviour<EnergyManager> 
{
	private AdventureState State;

	private float _defaultEnergyLevel;

	public float Energy = 100.0f;
	public float UsagePerSecond = 5.0f;

	private float energyChange;
	private float previousEnergyChange;

	protected override void Awake ()
	{
		base.Awake ();
		State = FindObjectOfType(typeof(AdventureState)) as AdventureState;
		// The inspector starting value is also the maximum and the divisor for normalised values.
		_defaultEnergyLevel = Energy;
	}

	IEnumerator Start()
	{
		// Waits two end-of-frames before the first report so other listeners have had time to
		// start.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		FireEvent(_defaultEnergyLevel, Energy);
	}
	
	private void LateUpdate()
	{
		if(!Mathf.Approximately(energyChange, 0.0f))
		{
			float oldEnergy = Energy;
			Energy += energyChange;
			Energy = Mathf.Clamp(Energy, 0, _defaultEnergyLevel);
			FireEvent(oldEnergy, Energy);
		}
		else if(!Mathf.Approximately(previousEnergyChange, 0.0f))
		{
			// Force update of the UI when the ufo is drained or charged but then runs out of charges but is not 
			// consuming energy. In this case the we wont reach the first if, and we would like the UI to go back to default.
			FireEvent(Energy, Energy);
		}
		

		previousEnergyChange = energyChange;
		energyChange = 0.0f;
	}

	public void Refill(float amount)
	{
		energyChange += amount;
	}

	public void Consume ()
	{
		// Called each frame while draining; at 5 per second and 100 energy, a full tank lasts 20
		// seconds.
		energyChange -= UsagePerSecond * Time.deltaTime;
	}

	private void FireEvent(float oldEnergy, float newEnergy)
	{
		// A starting level of 0 would make these divisions produce NaN or infinity.
		float normalisedOldEnergy = oldEnergy / _defaultEnergyLevel;
		float normalisedNewEnergy = newEnergy / _defaultEnergyLevel;
		State.OnEnergyChanged(normalisedOldEnergy, normalisedNewEnergy);
		SingletonMonobehaviour<UFO>.Instance.OnEnergyLevelChanged(normalisedOldEnergy, normalisedNewEnergy);
	}
}
