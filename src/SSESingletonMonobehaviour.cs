/*
 * Gives each subclass a static Instance that is set in Awake.
 */
using UnityEngine;

public class SSESingletonMonobehaviour<T> : MonoBehaviour where T : SSESingletonMonobehaviour<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			// Before Awake has set it, the editor returns a found instance without caching it;
			// elsewhere an error is logged and null is returned.
			if(_instance == null)
			{
				if(!FindObjectOfType(typeof(T)))
				{
					Debug.LogError("Make sure there is one instance of " + typeof(T).Name + " in the current scene.");
				}
				else if(Application.isEditor)
				{
					return FindObjectOfType(typeof(T)) as T;
				}
				else 
				{
					Debug.LogError("Please do not call " + typeof(T).Name + " in Awake()");
				}
			}
			
			return _instance;
		}
	}
	
	protected virtual void Awake()
	{
		_instance = this as T;
	}
}
