using UnityEngine;
using System.Collections;

/// <summary>
/// Reflects the craft off its surface and on the first hit reveals its atmosphere and items.
/// </summary>
public class BumperPlanet : PlanetBase
{
    public Animation Shake;
	public bool hasBeenUsed = false;
	public GameObject[] ItemsToDeploy;
	public AudioClip Bumper_Hit;

    protected override void Start()
    {
        base.Start();
        tag = "NonCollidable";
		_atmosphere.CanBeLookedAt = false;
		_atmosphere.Hide();
		
		StartCoroutine(DoDisableStars());
    }

	IEnumerator DoDisableStars()
	{
		// Waits a frame so the items have run their own Start before being hidden.
		yield return new WaitForEndOfFrame();
		
		for(int i = 0, iEnd = ItemsToDeploy.Length; i < iEnd; ++i)
		{
			ItemsToDeploy[i].SetActive(false);
		}
	}

    protected override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        
        StartCoroutine(DoBumperTrick());

        // allow any fluffy to start bouncing agin, who has been hit while we collided
        FluffyAsteroid.AllowBouncingAgain();
    }

    IEnumerator DoBumperTrick()
    {
		// You get the stars that the planet holds...
		Vector3 ufoDirection = SingletonMonobehaviour<UFO>.Instance.Velocity;
        Vector3 normal = (SingletonMonobehaviour<UFO>.Instance.Position - _localTransform.position).normalized;
        // The normal runs from the planet centre to the craft, so the bounce mirrors about the
        // contact direction.
        Vector3 newDirection = Vector3.Reflect(ufoDirection, normal);
        
		SingletonMonobehaviour<UFO>.Instance.ChangeFlyDirection(newDirection, true, true);
        Shake.Play();
		
	    SingletonMonobehaviour<AudioManager>.Instance.PlayFX(Bumper_Hit);
        
        SingletonMonobehaviour<AchievementManager>.Instance.Bouncy_Bouncy();
		
        // wait till the shake animation is over to re-enable the atmosphere and stars
        // so that you don't see any changes while doing the bumpint.
        yield return new WaitForSeconds(Shake.clip.length);
        
        // Items and atmosphere are shown only on the first bump; later bumps only bounce.
        if(!hasBeenUsed)
        {
        	for(int i = 0, iEnd = ItemsToDeploy.Length; i < iEnd; ++i)
        	{
				ItemsToDeploy[i].SetActive(true);
        	}
        	
			_atmosphere.Show();
			_atmosphere.CanBeLookedAt = true;

			hasBeenUsed = true;
        }
    }
}
