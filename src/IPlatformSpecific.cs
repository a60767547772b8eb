/*
 * What the running platform offers, namely its store, quitting, purchases, slow hardware,
 * achievements and input kinds, plus native popups and review requests.
 */
using System;

public interface IPlatformSpecific
{
	Store Store { get; }

	bool HasQuitGameSupport { get; }

	bool HasIAPSupport { get; }

	bool IsSlowDevice { get; }

	bool HasAchievementAndLeaderboardSupport { get; }

	InputType SupportedInputTypes { get; }

	void ShowNativePopup(string title, string body, string okButtonText, string cancelButtonText, Action okButtonCallback, Action cancelButtonCallback);

	void AskForReview(string title, string body);
}
