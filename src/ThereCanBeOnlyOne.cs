/*
 * Instantiates Prefab once, named after it, unless an active object with that name already exists
 * in the scene.
 */
using UnityEngine;

public class ThereCanBeOnlyOne : MonoBehaviour
{
	public GameObject Prefab;

	private void Awake()
	{
		if(Prefab != null)
		{
			if(!GameObject.Find(Prefab.name))
			{
				GameObject go = Instantiate(Prefab);
				go.name = Prefab.name;
			}
		}
		else
		{
			Debug.LogError("Error prefab not set so There Can't Be Only One", this);
		}
	}

	private void Start()
	{
		
	}	
}
