/*
 * Keeps one persistent object that initializes the Facebook SDK, or activates the app directly
 * when the SDK is already initialized, and pauses game time while the SDK hides the game.
 */
using System;
using Facebook.Unity;
using UnityEngine;

public class FacebookSDK : MonoBehaviour
{
    static FacebookSDK instance;
    void Awake()
    {
        // ensure only one copy of the Facebook GameObject ever exists.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // This runs even in a duplicate being destroyed, because Destroy only takes effect later
        // in the frame.
        if (!Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.Init(InitCallback,OnHideUnity);
        }
        else
        {
            // A failure enabling automatic app-event logging is ignored so that ActivateApp still
            // runs.
            try
            {
                Facebook.Unity.FB.Mobile.SetAutoLogAppEventsEnabled(true);
            }
            catch (Exception)
            {
            }
            Facebook.Unity.FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            try
            {
                Facebook.Unity.FB.Mobile.SetAutoLogAppEventsEnabled(true);
            }
            catch (Exception)
            {
                
            }
            Facebook.Unity.FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // A timeScale of 0 stops time-scaled updates, such as movement driven by
            // Time.deltaTime, until the game is shown again.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
