/*
 * Routes every scene change through the scene named "Loading", passing it the current and target
 * scene names in static fields on Loader. Credits remember the scene they were opened from, so
 * leaving them returns to Menu or, from anywhere else, to LevelSelect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManager : SingletonMonobehaviour<SceneManager>
{
	private static string sceneBeforeCredits = string.Empty;

	private static int _currentLevel;

    private void Start()
    {
    
    }

	public void RestartLevel()
	{
		Load(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	public void LoadMenu()
	{
		Load("Menu");
	}

	public void LoadAdventureMode()
	{
		Load("LevelSelect");
	}

	public void LoadTimeAttackMode()
	{
		Load("LevelSelect");
	}

	public void LoadCredits()
	{
		sceneBeforeCredits = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		Load("Credits");
	}

	public void LoadSceneAfterCredits()
	{
		Load(sceneBeforeCredits == "Menu" ? "Menu" : "LevelSelect");
	}

	public void LoadLevel(string sceneName)
	{	
		// Only level loads set this flag on Loader; the other loads leave it unchanged.
		Loader.DestroyGalaxy = true;
		Load(sceneName);
	}

	private void Load(string sceneName)
	{
		Loader.oldLevel = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		Loader.LevelToLoad = sceneName;
		UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
	}
}
