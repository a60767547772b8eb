/*
 * Holds the music and sound mute flags, which are loaded from preferences in Awake and written and
 * saved on every set, plus the current game mode, which is not saved. It also sets the target
 * frame rate to 30 or 60, depending on whether the platform reports a slow device.
 */
using UnityEngine;


public class SettingsManager : SingletonMonobehaviour<SettingsManager>
{
	public event System.Action<bool>MusicMutedChanged;
	public event System.Action<bool>SoundMutedChanged;

	private bool _isMusicMuted;
	private bool _isSoundMuted;
	
	[SerializeField]
	private GameMode _currentGameMode;

	private const string IS_MUSIC_MUTED_KEY = "IS_MUSIC_MUTED_KEY";
	private const string IS_SOUND_MUTED_KEY = "IS_SOUND_MUTED_KEY";

	protected override void Awake()
	{
		base.Awake();
		_isMusicMuted = RejectedPrefs.GetInt(IS_MUSIC_MUTED_KEY, 0) == 1 ? true : false;
		_isSoundMuted = RejectedPrefs.GetInt(IS_SOUND_MUTED_KEY, 0) == 1 ? true : false;
		// Stores a flag keyed by the current game version string each time this component wakes.
		RejectedPrefs.SetInt(GameVersion.Get().ToString(), 1);

		DontDestroyOnLoad(transform.root);
	}

	private void Start()
	{
		if(Multiplatform.Current.IsSlowDevice)
		{
			Application.targetFrameRate = 30;
		}
		else
		{
			Application.targetFrameRate = 60;
		}
	}

	public bool IsMusicMuted
	{
		get
		{
			return _isMusicMuted;
		}
		set
		{
			RejectedPrefs.SetInt(IS_MUSIC_MUTED_KEY, value ? 1 : 0);
			RejectedPrefs.Save();

			// The preference is written even when the value is unchanged, but listeners hear only
			// real changes.
			if(value != _isMusicMuted)
			{

				_isMusicMuted = value;

				if(MusicMutedChanged != null)
				{
					MusicMutedChanged(_isMusicMuted);
				}
			}
		}
	}

	public bool IsSoundMuted
	{
		get
		{
			return _isSoundMuted;
		}
		set
		{
			RejectedPrefs.SetInt(IS_SOUND_MUTED_KEY, value ? 1 : 0);
			RejectedPrefs.Save();

			if(value != _isSoundMuted)
			{
				_isSoundMuted = value;

				if(SoundMutedChanged != null)
				{
					SoundMutedChanged(_isSoundMuted);
				}
			}
		}
	}



	public GameMode CurrentGameMode
	{
		get
		{
			return _currentGameMode;
		}
		set
		{
			_currentGameMode = value;
		}
	}
}
