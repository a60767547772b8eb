/*
 * Forwards each main-menu button click to the matching MainState call and holds no state besides
 * that reference.
 */
using UnityEngine;

public class MainView : GUIView
{
	/// <summary>
	/// Assigned in the inspector; every click handler calls through it.
	/// </summary>
	[SerializeField] private MainState State;

	void Start ()
    {        
        // Keeps the screen on while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

	public void OnPlayClicked()
    {
        this.State.ShowModes();
    }
    
    public void OnOptionsClicked()
    {
        this.State.ShowOptions();
    }

    public void OnQuitButtonClicked()
    {
        this.State.Quit();
    }

    public void OnOtherGamesClicked()
    {
        this.State.ShowOtherGames();
    }
    
    public void OnBuyFullGameClicked()
    {
		this.State.BuyFullGame();
    }

	public void OnGCClicked()
	{
        this.State.OpenGameCenter();
	}

	public void OnVideoClicked()
	{
        this.State.ShowVideos();
	}
}
