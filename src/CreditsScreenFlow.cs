using UnityEngine;
using System.Collections;

public class CreditsScreenFlow : MonoBehaviour {
	
	//---------------------------------------
	// Data
	//---------------------------------------

	public float		WaitTimeBeforeGoingToMenu	=	5;

	public Transform 	PanelToScroll;

	public float		ScrollDuration				=	90;
	public float		EndDistance;
	public bool 		isScrolling;
		
	private float startY;
	private float time;

	public AudioClip CreditsMusic;
	
	//---------------------------------------
	// Functions
	//---------------------------------------

	void Start () {
		// startY is read only once in Start, so the scroll always runs from the first position;
		// the progress OnEnable worked out before then, against no start, begins again at zero.
		startY		= PanelToScroll.localPosition.y;
		time		= 0f;
		isScrolling = true;

		SingletonMonobehaviour<AudioManager>.Instance.PlayMusic(CreditsMusic);
	}

	void OnEnable() {
		// Converts the current position back to scroll progress, e.g. halfway between start and
		// end gives 0.5; before Start runs, startY is still zero, and Start resets the progress.
		time = (PanelToScroll.localPosition.y - startY) / (EndDistance - startY);
	}

	void Update () {
		if (PanelToScroll != null && isScrolling) {
			time		+=	Time.deltaTime/ScrollDuration;
			Vector3 pos	=	PanelToScroll.localPosition;
			pos.y		=	Mathf.Lerp(startY, EndDistance, time);
			PanelToScroll.localPosition	=	pos;
			
			// Progress above 1 sets isScrolling false first, so the end handler runs only once.
			if(time > 1f){
				isScrolling	= false;
				OnCreditsEnded();
			}
		}
	}

	public void OnCreditsEnded () {
		SingletonMonobehaviour<AchievementManager>.Instance.Watched_The_Credits();

		StartCoroutine (WaitAndGoToMenu ());
	}

	/// <summary>
	/// Skipping leaves the scroll early without granting the watched-credits achievement.
	/// </summary>
	public void Skip() {
		Continue ();
	}

	private IEnumerator WaitAndGoToMenu () {
		yield return new WaitForSeconds (WaitTimeBeforeGoingToMenu);
		Continue ();
	}

	private void Continue() {
		SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
		SingletonMonobehaviour<SceneManager>.Instance.LoadSceneAfterCredits();
	}
}
