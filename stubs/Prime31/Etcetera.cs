// Stand-in for Prime31's Etcetera plug-in (the device's native dialogs): prints each dialog; the host presses its buttons.
using System;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		/// <summary>The buttons of the alert on screen, none when no alert shows.</summary>
		public static string[] AlertButtons = new string[0];

		public static void showAlert(string title, string message, string positiveButton, string negativeButton)
		{
			AlertButtons = new[] { positiveButton, negativeButton };
			Console.WriteLine("[dialog] " + title + ": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
		}

		public static void showProgressDialog(string title, string message) { Console.WriteLine("[dialog] " + title + ": " + message); }
		public static void hideProgressDialog() { }
		public static void askForReviewNow(string title, string message, bool hideDialog) { Console.WriteLine("[dialog] " + title + ": " + message); }

		/// <summary>A tap on one of the alert's buttons; false when no such button shows.</summary>
		public static bool PressAlertButton(string text)
		{
			if (Array.IndexOf(AlertButtons, text) < 0) return false;
			AlertButtons = new string[0];
			EtceteraAndroidManager.RaiseAlertButtonClicked(text);
			return true;
		}
	}

	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;
		internal static void RaiseAlertButtonClicked(string text) { if (alertButtonClickedEvent != null) alertButtonClickedEvent(text); }
	}
}
