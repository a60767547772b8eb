/*
 * Plays game audio through AudioSource children created in Awake: two looping music players used
 * in turn, one looping energy player, a pool of looping sources reserved per owner object, and a
 * pool of one-shot FX sources. GetFXSource claims an FX slot and gives it the clip length as its
 * lifetime. Update counts that lifetime down with scaled time and returns the slot when it runs
 * out. Play methods check the SettingsManager mute flags at call time, and mute changes arrive
 * through its events, which are subscribed in Start. A scene load stops the continuous and energy
 * sounds and forgets the last music clip.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class AudioManager : SingletonMonobehaviour<AudioManager>
{
	/// <summary>
	/// This clip is replayed when music is unmuted. It is cleared on each scene load, so that
	/// replay does nothing until PlayMusic is called again.
	/// </summary>
	private AudioClip _lastMusicClip;

	private AudioSource _currentMusicPlayer;
	private AudioSource _musicPlayer1;
	private AudioSource _musicPlayer2;
	private AudioSource _energyfxPlayer;

	public bool IsPlayingMusic 
	{
		get;
		private set;
	}

	private const int MaxNumContinuousPools = 10;
	private const int MaxNumFXPools = 10;

	public float MusicVolume = 1.0f;
	public float SoundVolume = 0.7f;
	public AnimationCurve FadeInCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	public AnimationCurve FadeOutCurve = AnimationCurve.EaseInOut(0.0f, 1.0f, 1.0f, 0.0f);
	public float FadeInTime = 0.5f;
	public float FadeOutTime = 0.7f;

	/// <summary>
	/// Slot record shared by both pools. Owner and IsFree serve the continuous pool; Duration,
	/// CurrentTime and TopPriority drive FX expiry and preemption.
	/// </summary>
	public class PoolAudioSource
	{
		public UnityEngine.Object Owner;
		public bool IsFree;
		public AudioSource Source;
		public float Duration;
		public float CurrentTime;
		public bool TopPriority;
	}

	/// <summary>
	/// Flipped before each PlayMusic. Starting from true, the first track plays on Music Player2
	/// and later tracks alternate between the two players.
	/// </summary>
	bool _useMusicPlayer1 = true;
	PoolAudioSource[] continuousSources = new PoolAudioSource[MaxNumContinuousPools];
	public PoolAudioSource[] fxSources = new PoolAudioSource[MaxNumFXPools];

	protected override void Awake()
	{
		base.Awake ();
		GameObject musicPlayer1 = new GameObject("Music Player1", typeof(AudioSource));
		musicPlayer1.transform.parent = this.transform;

		GameObject musicPlayer2 = new GameObject("Music Player2", typeof(AudioSource));
		musicPlayer2.transform.parent = this.transform;

		GameObject energyfxPlayer = new GameObject("Energy FX Player", typeof(AudioSource));
		energyfxPlayer.transform.parent = this.transform;

		_musicPlayer1 = musicPlayer1.GetComponent<AudioSource>();
		_musicPlayer2 = musicPlayer2.GetComponent<AudioSource>();
		_currentMusicPlayer = _musicPlayer1;

		_energyfxPlayer = energyfxPlayer.GetComponent<AudioSource>();
		_energyfxPlayer.playOnAwake = false;
	    _energyfxPlayer.volume = SoundVolume;
		_energyfxPlayer.loop = true;

	    _musicPlayer1.playOnAwake = false;
	    _musicPlayer1.volume = MusicVolume;
	    _musicPlayer1.loop = true;
	    _musicPlayer1.clip = _lastMusicClip;

	    _musicPlayer2.playOnAwake = false;
	    _musicPlayer2.loop = true;
	    _musicPlayer2.clip = _lastMusicClip;
	    _musicPlayer2.volume = MusicVolume;

		CreateContinuousPool();

		CreateFXPool();

		// Keeps the whole root hierarchy alive across scene loads, not just this object.
		DontDestroyOnLoad(this.transform.root);
	}

	void Start()
	{
		// Applies the current sound mute once. Music mute is handled only through the
		// MusicMutedChanged event.
		SoundMutedChanged(SingletonMonobehaviour<SettingsManager>.Instance.IsSoundMuted);

		SingletonMonobehaviour<SettingsManager>.Instance.MusicMutedChanged += MusicMutedChanged;
		SingletonMonobehaviour<SettingsManager>.Instance.SoundMutedChanged += SoundMutedChanged;
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
	}
    private void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        StopAllContinuesFX();
        StopEnergyFX();
        _lastMusicClip = null;
    }

    void Update()
    {	
		UpdateFXSources();
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
    }

	public void PlayFX(AudioClip clip, float volumeOverride, bool topPriority)
	{

		if(!SingletonMonobehaviour<SettingsManager>.Instance.IsSoundMuted)
		{
			AudioSource aSource;
			// Returns false for a null clip or when every slot is busy (for top priority, when
			// every slot is already top priority). The sound is then dropped.
			if(GetFXSource(topPriority, clip, out aSource))
			{
				// The Stop call matters when a top-priority request has taken over a slot that is
				// still playing.
				aSource.Stop();
				aSource.volume = volumeOverride;
				aSource.clip = clip;
				aSource.Play();
			}
		}
	}

	public void PlayFX(AudioClip clip, float volumeOverride)
	{
		PlayFX(clip, volumeOverride, false);
	}

	public void PlayFX(AudioClip clip)
	{
		PlayFX(clip, SoundVolume);
	}

	public void PlayFX(AudioClip clip, bool topPriority)
	{
		PlayFX(clip, SoundVolume, topPriority);
	}

	public void StopFX(AudioClip clip)
	{
		PoolAudioSource src;
		// Only the first busy slot holding this clip is stopped. The slot stays reserved until its
		// timer expires in UpdateFXSources.
		if(ReturnFXSourcePlayingClip(clip, out src))
		{
			src.Source.Stop();
		}
	}
	public void PlayContinuesFX(UnityEngine.Object owner, AudioClip clip)
	{
		PlayContinuesFX(owner, clip, SoundVolume);
	}

	public void PlayContinuesFX(UnityEngine.Object owner, AudioClip clip, float volumeOverride)
	{
		if(!SingletonMonobehaviour<SettingsManager>.Instance.IsSoundMuted)
		{
			AudioSource aSource;
			if(GetContinuousSource(owner, out aSource))
			{
				aSource.volume = volumeOverride;
				aSource.clip = clip;
				aSource.Play();
			}
		}
	}

	public void StopContinuesFX(UnityEngine.Object owner)
	{
		ReturnContinuousSource(owner);
	}
	
	public void StopAllContinuesFX()
	{
		// Releases every slot whatever its owner, but leaves each clip assigned, unlike
		// ReturnContinuousSource.
		for(int i = 0; i < MaxNumContinuousPools; i++)
		{
			continuousSources[i].Source.Stop();
			continuousSources[i].IsFree = true;
			continuousSources[i].Owner = null;
		}
	}

	public void PlayEnergyFX(AudioClip clip, float volumeOverride)
	{
		if(!SingletonMonobehaviour<SettingsManager>.Instance.IsSoundMuted)
		{
			_energyfxPlayer.volume = volumeOverride;
			_energyfxPlayer.clip = clip;
			_energyfxPlayer.Play();
		}
	}
	
	public void StopEnergyFX()
	{

		_energyfxPlayer.Stop();
		_energyfxPlayer.clip = null;
	}

	public void PlayMusic(AudioClip music, float startPositionInSec)
	{
		if(music != null)
		{
			_useMusicPlayer1 = !_useMusicPlayer1;
			_currentMusicPlayer = _useMusicPlayer1? _musicPlayer1: _musicPlayer2;

			_lastMusicClip = music;
			_currentMusicPlayer.clip = music;
			_currentMusicPlayer.time = 0.0f;
			if(startPositionInSec > 0.0f)
			{
				// Seeks by sample index; for example, a 44100 Hz clip started at 2.5 s gives
				// timeSamples 110250.
				_currentMusicPlayer.timeSamples =(int) (music.frequency * startPositionInSec);
			}

			// While music is muted, the clip is still assigned and IsPlayingMusic is set, so
			// unmuting can restart it through _lastMusicClip.
			if(!SingletonMonobehaviour<SettingsManager>.Instance.IsMusicMuted)
			{
				_currentMusicPlayer.Play();
				StartCoroutine(doFadeIn(_currentMusicPlayer));
			}
			IsPlayingMusic = true;
		}
	}

	public void PlayMusic(AudioClip music)
	{
		PlayMusic(music, 0.0f);
	}
	
	public void StopMusic()
	{
		// IsPlayingMusic turns false at once, while the volume only reaches the curve's end after
		// FadeOutTime.
		StartCoroutine(doFadeOut(_currentMusicPlayer));
		IsPlayingMusic = false;
	}

	IEnumerator doFadeIn(AudioSource source)
	{
		float time = 0f;
		while(time < FadeInTime)
		{
			time += Time.deltaTime;
			// Volume follows the curve over normalised time. With FadeInTime 0.5, at 0.25 s the
			// curve is read at 0.5.
			source.volume = FadeInCurve.Evaluate(time/FadeInTime);
			yield return null;
		}
	}

	IEnumerator doFadeOut(AudioSource source)
	{
		float time = 0f;
		while(time < FadeOutTime)
		{
			time += Time.deltaTime;
			source.volume = FadeOutCurve.Evaluate(time/FadeOutTime);
			yield return null;
		}
		// After the fade the player is paused rather than stopped, then its clip is removed.
		source.Pause();
		source.clip = null;
	}

	private void SoundMutedChanged(bool muted)
	{
		if(muted)
		{
			// Only NGUI's sound volume changes here. Pooled playback is gated by IsSoundMuted
			// inside each play method instead.
			NGUITools.soundVolume = 0.0f;
		}
		else
		{
			NGUITools.soundVolume = 1.0f;
		}
	}
	
	private void MusicMutedChanged(bool muted)
	{
		if(muted)
		{
			StopMusic();
		}
		else
		{
			PlayMusic(_lastMusicClip);
		}
	}
	
	private void CreateContinuousPool()
	{
		for(int i = 0; i < MaxNumContinuousPools; i++)
		{
			GameObject source = new GameObject("Continues FX Player", typeof(AudioSource));
			source.transform.parent = this.transform;
			
			AudioSource sourceAudio = source.GetComponent<AudioSource>();
			sourceAudio.playOnAwake = false;
			sourceAudio.volume = SoundVolume;
			sourceAudio.loop = true;
			continuousSources[i] = new PoolAudioSource{Source = sourceAudio, Owner = null, IsFree = true};
		}
	}
	
	private bool GetContinuousSource(UnityEngine.Object owner, out AudioSource audiosource)
	{
		for(int i = 0; i < continuousSources.Length; i++)
		{
			if(continuousSources[i].IsFree)
			{
				// The rename shows the reserving owner in the hierarchy. Owner must not be null,
				// because its name is read.
				continuousSources[i].Source.name = "AudioSource_reserved_by: " + owner.name;
				continuousSources[i].IsFree = false; 
				continuousSources[i].Owner = owner; 
				audiosource = continuousSources[i].Source;
				return true;
			}
		}
		
		audiosource = null;
		// When every slot is owned, the caller gets false and PlayContinuesFX plays nothing.
		return false;
	}
	
	private void ReturnContinuousSource(UnityEngine.Object owner)
	{
		for(int i = 0; i < MaxNumContinuousPools; i++)
		{
			// Frees every slot held by this owner, so an owner that reserved several slots gets
			// all of them back.
			if(continuousSources[i].Owner == owner)
			{
				continuousSources[i].Source.Stop();
				continuousSources[i].Source.clip = null;
				continuousSources[i].Source.name = "Continues FX Player";
				continuousSources[i].Owner = null;
				continuousSources[i].IsFree = true;
			}
		}
	}

	
	private void CreateFXPool()
	{
		for(int i = 0; i < MaxNumFXPools; i++)
		{
			GameObject source = new GameObject("FX Player " + i, typeof(AudioSource));
			source.transform.parent = this.transform;
			
			AudioSource sourceAudio = source.GetComponent<AudioSource>();
			sourceAudio.playOnAwake = false;
			sourceAudio.volume = SoundVolume;

			fxSources[i] = new PoolAudioSource{Source = sourceAudio, IsFree = true, TopPriority = false}; 
		}
	}
	
	private bool GetFXSource(bool topPriority, AudioClip clip, out AudioSource audiosource)
	{
		audiosource = null;

		if(clip == null)
		{
			return false;
		}

		for(int i = 0; i < fxSources.Length; i++)
		{
			// A top-priority request may take the first busy slot that is not top priority,
			// cutting off that sound. Normal requests take only free slots.
			if(fxSources[i].IsFree || (topPriority && !fxSources[i].TopPriority))
			{
				fxSources[i].IsFree = false; 
				// Duration is the clip length in seconds. UpdateFXSources frees the slot once
				// CurrentTime exceeds it.
				fxSources[i].Duration = clip.length;
				fxSources[i].CurrentTime = 0.0f;
				fxSources[i].TopPriority = topPriority;
				audiosource = fxSources[i].Source;
				return true;
			}
		}
		
		return false;
	}
	
	private void ReturnFXSource(PoolAudioSource source)
	{		
		source.Source.Stop();
		source.Source.clip = null;
		source.IsFree = true;
		source.Duration = -1.0f;
		source.CurrentTime = 0.0f;
		source.TopPriority = false;
	}
	
	private bool ReturnFXSourcePlayingClip(AudioClip clip, out PoolAudioSource audiosource)
	{		
		audiosource = null;

		if(clip == null)
		{
			return false;
		}

		for(int i = 0; i < MaxNumFXPools; i++)
		{
			if(!fxSources[i].IsFree)
			{
				if(fxSources[i].Source.clip == clip)
				{
					audiosource = fxSources[i];
					return true;
				}
			}
		}		

		return false;
	}
	
	private void UpdateFXSources()
	{
		for(int i = 0; i < MaxNumFXPools; i++)
		{
			if(!fxSources[i].IsFree)
			{
				// Time.deltaTime is scaled, so busy FX slots are not released while Time.timeScale
				// is 0.
				fxSources[i].CurrentTime += Time.deltaTime;
				if(fxSources[i].CurrentTime > fxSources[i].Duration)
				{
					ReturnFXSource(fxSources[i]);
				}
			}
		}
	}

}
