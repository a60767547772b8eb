/*
 * A jigsaw planet starts hidden and non-collidable, with an empty outline shown. Pieces ask it for
 * their slot transform. Each piece calls CollectPiece when it lands, and once every listed piece
 * reports collected, the planet becomes solid and shows its atmosphere.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class JPP {
	public JigsawPieceLocation Location;
	public JigsawPiece Piece;
	public Transform Position;
}

public class JigsawPlanet : PlanetBase
{
	public SSESprite	Empty;	
	public JPP[]		Pieces;
	
	public Animation AtmosphereAnimation;
	
	private List<JigsawPiece> collected = new List<JigsawPiece>();

    public AudioClip ActiveSound;
	
	protected override void Start ()
	{
		base.Start ();
		
		tag = "NonCollidable";
		_atmosphere.CanBeLookedAt = false;
		_atmosphere.Hide();
		
		Empty.gameObject.SetActive(true);
		
	}
	
	public void CollectPiece(JigsawPiece jp)
	{
		// check if the planet is complete;
		bool complete = true;
		
		// Any piece not yet collected makes the planet incomplete. With an empty Pieces array, the
		// first call completes it.
		for(int i = 0, iEnd = Pieces.Length; i < iEnd; ++i)
		{
			if(!Pieces[i].Piece.HasBeenCollected)
			{
				complete = false;
				break;
			}
		}
		
		collected.Add(jp);
		if(complete)
		{
			StartCoroutine(DoPlanetCreation());
            SingletonMonobehaviour<AchievementManager>.Instance.That_Puzzles_Me();
		}
	}
	
	IEnumerator DoPlanetCreation()
	{
        SingletonMonobehaviour<AudioManager>.Instance.PlayFX(ActiveSound);

        // The wait lets the sound start one frame before the planet appears.
        yield return null;
        
		tag = "Collidable";
		_atmosphere.CanBeLookedAt = true;
		_atmosphere.Show();
		AtmosphereAnimation.Play();
        Empty.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Searches Pieces by reference and returns null for a piece that isn't listed.
	/// </summary>
	public Transform GetTranformForPiece(JigsawPiece jp)
	{
		for(int i = 0, iEnd = Pieces.Length; i < iEnd; ++i)
		{
			if(Pieces[i].Piece == jp)
			{
				return Pieces[i].Position;
			}
		}
		
		return null;
	}
	
}
