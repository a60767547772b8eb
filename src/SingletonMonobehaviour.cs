/*
 * Singleton base over SSESingletonMonobehaviour that adds an overridable, empty OnDestroy.
 */
using UnityEngine;

public class SingletonMonobehaviour<T> : SSESingletonMonobehaviour<T> where T : SingletonMonobehaviour<T>
{
	protected virtual void OnDestroy()
	{
	}
}
