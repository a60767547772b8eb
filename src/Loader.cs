/*
 * Loads the scene named in the static LevelToLoad after letting several frames finish. It first
 * destroys the GUICameraParticleStars object when DestroyGalaxy is set, and unloads unused assets
 * before and after the load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Loader : MonoBehaviour {

	public static string LevelToLoad = null;

	public static string oldLevel = null;

	public static bool DestroyGalaxy = false;

	IEnumerator Start() {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		if (Loader.DestroyGalaxy == true) {
			GameObject part = GameObject.Find("GUICameraParticleStars");
			if (part != null) {
				Destroy(part);
			}
			// Cleared so later loads keep that object.
			Loader.DestroyGalaxy = false;
		}
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		yield return Resources.UnloadUnusedAssets();


		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		UnityEngine.SceneManagement.SceneManager.LoadScene(LevelToLoad);

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		yield return Resources.UnloadUnusedAssets();
	}
}
