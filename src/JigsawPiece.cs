/*
 * Handles a jigsaw piece's trip to its planet. When picked up, it turns on particles and a looping
 * fly sound. It then glides in x and y to its slot on Parent and plays its animation with a set-in
 * sound. Finally it marks itself collected and notifies the planet.
 */
using UnityEngine;
using System.Collections;

public class JigsawPiece : PickupBase {
	public JigsawPlanet Parent;
	public JigsawPieceLocation Position;
	
	public AudioClip SetInPlanetSound;
	public AudioClip FlySound;
	
	public AnimationCurve MoveCurve = AnimationCurve.EaseInOut(0,0,1,1);
	public AnimationCurve GrowCurve = AnimationCurve.EaseInOut(0,0,1,1);
	
	public float GrowTime = 0.5f;
	
	[SerializeField]
	private bool 		_hasBeenCollected;
	private ParticleSystem _particles;
	
	private Animation _localAnimation;
	
	protected override void Start () {
		base.Start();
		// The flag is cleared at Start, so any value serialized in the scene is ignored.
		_hasBeenCollected = false;
		_particles = GetComponentInChildren<ParticleSystem>();
		
		ParticleSystem.EmissionModule emission = _particles.emission;
		emission.enabled = false;

		_localAnimation = GetComponent<Animation>();
	}
	
	protected override void OnPickUp(Collider other)
	{
		base.OnPickUp(other);
		StartCoroutine(DoCollectAnimation());
	}

	
	IEnumerator DoCollectAnimation()
	{
		ParticleSystem.EmissionModule emission = _particles.emission;
		emission.enabled = true;
		_particles.Play();

    	// play the sound that the piece is flying towards the planet
    	SingletonMonobehaviour<AudioManager>.Instance.PlayContinuesFX(this, FlySound, 0.7f);
		
		Vector2 from = _localTransform.position;
		// Requires this piece to be listed in Parent.Pieces, because the lookup returns null
		// otherwise.
		Vector2 to = Parent.GetTranformForPiece(this).position;
		float speed = 600;
		float time = 0;
		// The speed is fixed at 600 units per second, so a slot 300 units away takes 0.5 s; a
		// piece already in place skips the loop.
		float travelTime = (from - to).magnitude/speed;
		
		Vector2 current = from;
		while(time < travelTime)
		{		
			time+=Time.deltaTime;
			current = Vector2.Lerp(from, to, MoveCurve.Evaluate(time/travelTime));

			Vector3 newPos = current;
			// Only x and y move; the piece keeps its own depth.
			newPos.z = _localTransform.position.z;
			_localTransform.position = newPos;
			
			yield return null;
		}

    	// Stop playing the sound of flying to the planet
    	SingletonMonobehaviour<AudioManager>.Instance.StopContinuesFX(this);

		_localAnimation.Play();

		// The set-in sound is timed to play 0.1 s before the animation ends.
		yield return new WaitForSeconds(_localAnimation.clip.length - 0.1f);

        // playing the sound that the piece has been set into the planet
        SingletonMonobehaviour<AudioManager>.Instance.PlayFX(SetInPlanetSound);

		yield return new WaitForSeconds(0.1f);
		// This must come before CollectPiece, which checks HasBeenCollected on every piece, this
		// one included.
		_hasBeenCollected = true;
		Parent.CollectPiece(this);
        Disable();
	}

    public bool HasBeenCollected
    {
        get { return _hasBeenCollected; }
    }

    public void Disable()
    {
        _particles.Stop();
        ParticleSystem.EmissionModule emission = _particles.emission;
        emission.enabled = false;
    }
}
