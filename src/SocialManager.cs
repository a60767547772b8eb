/*
 * Handles video recording settings and a one-time review prompt. Video recording is reported as
 * unsupported, so IsVideoRecordingEnabled is always false and the recording methods do nothing,
 * though the user's choice is still kept in PlayerPrefs. The review prompt counts at most one
 * AskForReview call per app run and shows once the saved count reaches six, then never again.
 */
using UnityEngine;


public class SocialManager : SingletonMonobehaviour<SocialManager>
{
	public const string AppleAppStoreWebsite = "https://itunes.apple.com/app/an-alien-with-a-magnet/id608943061?mt=8";
	private const string AawamWebsite = "http://www.product-site.example";

	private bool _isVideoRecordingEnabled = true;

	/// <summary>
	/// It is static, so it lasts across scene loads and resets only when the app restarts; nothing
	/// here checks the date.
	/// </summary>
	private static bool isFirstStartUpOfTheDay = true;

	private const string ASK_FOR_REVIEW_START_UP_COUNTER_KEY = "ASK_FOR_REVIEW_START_UP_COUNTER";
	private const string HAS_ASK_FOR_REVIEW_KEY = "HAS_ASK_FOR_REVIEW";
	private const int NUMBER_OF_START_UPS_BEFORE_ASKING_FOR_REVIEW = 6;

	private string englishAskForReviewTitle = "Love playing An Alien with a Magnet?";
	private string englishAskForReviewText = "If you're enjoying An Alien with a Magnet, would you mind taking a moment to rate it? Thanks for showing your support!";

	private void Start()
	{
		DontDestroyOnLoad(transform.root);

		// A stored choice wins; otherwise the default follows platform support, which is false.
		if(PlayerPrefs.HasKey("IsVideoRecordingEnabled"))
		{
			_isVideoRecordingEnabled = PlayerPrefs.GetInt("IsVideoRecordingEnabled") == 1;
		}
		else
		{
			_isVideoRecordingEnabled = IsVideoRecordingSupported;
		}
	}

	public bool IsVideoRecordingSupported
	{
		get
		{
			return false;
		}
	}

	public bool IsVideoRecordingEnabled
	{
		get
		{
			return IsVideoRecordingSupported && _isVideoRecordingEnabled;
		}
		set
		{
			_isVideoRecordingEnabled = value;
			PlayerPrefs.SetInt("IsVideoRecordingEnabled", _isVideoRecordingEnabled ? 1 : 0);
		}
	}

	public void ShowVideosWindow()
	{

	}

	public void ShowLastRecording()
	{

	}

	public void BeginRecordVideo(string levelName)
	{
		if(IsVideoRecordingSupported && IsVideoRecordingEnabled)
		{

		}
	}

	public void EndRecordVideo(GameMode mode, int score, float time)
	{
		if(IsVideoRecordingSupported && IsVideoRecordingEnabled)
		{

		}
	}

	/// <summary>
	/// Returns early on every call after the first counted one in a run, and on every call once the
	/// prompt has been shown.
	/// </summary>
	public void AskForReview()
	{
		if(!isFirstStartUpOfTheDay)
			return;

		bool hasAlreadyAsk = RejectedPrefs.GetInt(HAS_ASK_FOR_REVIEW_KEY, 0) == 1;

		if(hasAlreadyAsk)
			return;
	
		if(isFirstStartUpOfTheDay)
		{
			int askForReviewStartUpCounter = RejectedPrefs.GetInt(ASK_FOR_REVIEW_START_UP_COUNTER_KEY, 0);
			askForReviewStartUpCounter += 1;

			// The counter is saved before the threshold check, so with a threshold of 6 the prompt
			// appears on the sixth counted startup.
			RejectedPrefs.SetInt(ASK_FOR_REVIEW_START_UP_COUNTER_KEY, askForReviewStartUpCounter);

			if(askForReviewStartUpCounter >= NUMBER_OF_START_UPS_BEFORE_ASKING_FOR_REVIEW)
			{
				Multiplatform.Current.AskForReview(englishAskForReviewTitle, englishAskForReviewText);
				RejectedPrefs.SetInt(HAS_ASK_FOR_REVIEW_KEY, 1);
			}

			isFirstStartUpOfTheDay = false;
		}
	}
}
