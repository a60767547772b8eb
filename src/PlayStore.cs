/*
 * Provides the platform hooks for an Android Play Store build: fixed feature flags, a core-count
 * slow-device check, review prompts, and native two-button alerts through the Etcetera plugin. The
 * input type depends on whether the device is an Android TV. ShowNativePopup stores a callback per
 * button text and subscribes to the plugin's click event. The handler runs the callback for the
 * clicked text, drops all stored callbacks and unsubscribes.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;
using System;

public class PlayStore : IPlatformSpecific
{

    /// <summary>
    /// Keyed by button text, so the two buttons need different labels to keep separate callbacks.
    /// </summary>
    private Dictionary<string, Action> callbacks = new Dictionary<string, Action>();

    private void AlertButtonClickedEvent(string buttonText)
    {
        // A click on a text with no entry still unsubscribes the handler below.
        if (callbacks.ContainsKey(buttonText))
        {
            var action = callbacks[buttonText];
            // Cleared before the callback runs, so a popup that it opens keeps its own callbacks.
            callbacks.Clear();
            if(action != null)
            {
                action();
            }
        }

        EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClickedEvent;
    }

    public bool HasCloudSupport
    {
        get
        {
            return false;
        }
    }

    public Store Store
    {
        get { return global::Store.PlayStore; }
    }

    public bool HasQuitGameSupport
    {
        get
        {
            return true;
        }
    }

    public bool HasIAPSupport
    {
        get
        {
            return true;
        }
    }

    public bool HasRestorePurchasesSupport
    {
        get
        {
            return false;
        }
    }

    public bool IsSlowDevice
    {
        get
        {
            // A single-core device counts as slow.
            return SystemInfo.processorCount < 2;
        }
    }

    public void ShowNativePopup(string title, string body, string okButtonText, string cancelButtonText, Action okButtonCallback, Action cancelButtonCallback)
    {
        EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClickedEvent;

        // An existing entry for the same text is kept, so the first callback stored for a label
        // stays until a click clears them all.
        if (!callbacks.ContainsKey(okButtonText))
        {
            callbacks.Add(okButtonText, okButtonCallback);
        }
        if (!callbacks.ContainsKey(cancelButtonText))
        {
            callbacks.Add(cancelButtonText, cancelButtonCallback);
        }

        EtceteraAndroid.showAlert(title, body, okButtonText, cancelButtonText);
    }

    public void AskForReview(string title, string body)
    {
        EtceteraAndroid.askForReviewNow(title, body, false);
    }

    public bool HasAchievementAndLeaderboardSupport
    {
        get { return true; }
    }

    public InputType SupportedInputTypes
    {
        get
        {
            // Android TV devices report keyboard input, and all other devices report touch.
            if (IsAndroidTV())
                return InputType.Keyboard;
            return InputType.Touch;
        }
    }

    /// <summary>
    /// Creates JNI objects, so it only works on an Android player; SupportedInputTypes calls it on
    /// every read, and it disposes of them.
    /// </summary>
    private bool IsAndroidTV()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        //Get getSystemService of current activity
        AndroidJavaClass contextType = new AndroidJavaClass("android.content.Context");
        //Call getSystemService and pass in uimodeservice
        AndroidJavaObject uiModeService = contextType.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");
        //Get current Mode
        AndroidJavaObject currentModeType = currentActivity.Call<AndroidJavaObject>("getSystemService", uiModeService);
        //Call current mode
        int currentMode = currentModeType.Call<int>("getCurrentModeType");

        AndroidJavaClass configType = new AndroidJavaClass("android.content.res.Configuration");
        int tvModeStatic = configType.GetStatic<int>("UI_MODE_TYPE_TELEVISION");
        // Each read makes these wrappers anew, so each read releases them.
        unityPlayer.Dispose();
        currentActivity.Dispose();
        contextType.Dispose();
        uiModeService.Dispose();
        currentModeType.Dispose();
        configType.Dispose();
        // The device counts as a TV when the UI mode manager's current mode type equals the
        // television constant from Configuration.
        if (tvModeStatic == currentMode)
        {
            Debug.Log("This is an AndroidTV device");
        }

        return (tvModeStatic == currentMode);
    }
}
