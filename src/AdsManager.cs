/*
 * Manages interstitial ads: it requests and shows MoPub interstitials and can also load a Google
 * Mobile Ads interstitial that shows itself as soon as it loads. Another component calls
 * RequestAd, whose branch depends on UserPrefs flags and the GameManager state. It then calls
 * DisplayAd, which shows the MoPub ad only when MoPubManager reports it READY. Each show schedules
 * a fresh request four seconds later, so requests and shows alternate. The MoPubManager state, the
 * localCount rotation and the gameLaunch flag are shared across these calls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public class AdsManager : SingletonForScripts<AdsManager>
{
    /// <summary>
    /// Static, so every AdsManager sees it; the first one to run Awake claims it and later copies
    /// destroy themselves.
    /// </summary>
    static AdsManager _instance;
    GoogleMobileAds.Api.InterstitialAd interstitial;

    double pauseTime;
    double timeLimit;
    double timeDifference;
    /// <summary>
    /// Starts true and is cleared by the first request that uses it: the isAmazonBuild branch of
    /// RequestAd or the main-menu coroutine, whichever runs first.
    /// </summary>
    bool gameLaunch = true;
    /// <summary>
    /// Counts MoPub requests actually sent; every third one goes to the alternate unit, and showing
    /// reads the same count so it shows from the unit last requested.
    /// </summary>
    int localCount; // for mopub ads
    #region InitialSetup

    //Contruction of AdsManager
    void Awake()
    {
        if (_instance != null)
        {

            Debug.Log("Destroying duplicate!");
            Destroy(gameObject);
            return;
        }
        _instance = this;
        // Keeps this object alive across scene loads, so its state such as gameLaunch and
        // localCount lasts for the whole session.
        DontDestroyOnLoad(this);
    }
    void OnEnable()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
    void OnDestroy()
    {
        // Only the registered instance clears the slot, so destroying a duplicate leaves the live
        // manager in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }
    //Use this at Initialisation
    void Start()
    {
        pauseTime = 0.0f;
        // Seconds of real time, compared in OnApplicationPause against how long the app stayed
        // paused.
        timeLimit = 180f;
        timeDifference = 0.0f;
        if (!UserPrefs.isUpsightConfigured)
        {
            UserPrefs.isUpsightConfigured = true;
        }

    }
    #endregion
    #region PublicMethods

    public void RequestAd()
    {
        //if its amazon build then load user details else proceed with playhaven or other ads
        if (UserPrefs.isAmazonBuild)
        {
            if (gameLaunch)
            {
                gameLaunch = false;
                UserPrefs.Load();
            }
        }
        else
        {
            // States other than MAINMENU and GamePlay fall through without requesting anything.
            switch (GameManager.Instance.GetCurrentGameState())
            {
                case GameManager.GameState.MAINMENU:
                    StartCoroutine(PlayHavenOnMainMenu(0.0f));
                    RequestForMopubAd(); // mopub
                    break;

                case GameManager.GameState.GamePlay:
                    RequestForMopubAd(); // mopub
                    Debug.Log("Requset for ad is done");
                    break;
            }
        }
    }
    public void DisplayAd()
    {
        ShowMopubAd(); // mopub
    }

    IEnumerator PlayHavenOnMainMenu(float wait)
	{
		yield return new WaitForSeconds(wait);
        
        // Runs only on the first main-menu request after launch; once gameLaunch is false this
        // coroutine does nothing.
        if (gameLaunch)
        {
            //if ads are not ignored then show it
            if (!UserPrefs.isIgnoreAds)
            {
                HandleOnAdLoaded();
            }
            gameLaunch = false;
        }
	}

    //request for interstitial mopub ad
    void RequestForMopubAd()
    {

        Debug.Log("Requset for ad is start");   
        Debug.Log("----------- Request MoPub Ad State: " + MoPubManager.INTERSTITIAL_AD_STATE);
        Debug.Log("Localcount : " + localCount );
        // Skips the request while an ad is already READY or LOADING, so repeated calls don't stack
        // requests and don't advance localCount.
        if (!UserPrefs.isIgnoreAds
            && MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.READY
            && MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.LOADING)
        {
            localCount++;
            // localCount is incremented first, so the 1st and 2nd requests use the normal unit and
            // the 3rd, 6th and so on use the alternate one. The != 0 test only matters in
            // ShowMopubAd, where the count can still be 0.
            if (localCount % 3 == 0 && localCount != 0) // For Alt-Facebook Ad
                MoPub.requestInterstitialAd("YOUR_MOPUB_ALT_INTERSTITIAL_AD_UNIT_ID", string.Empty);
            else
                MoPub.requestInterstitialAd("YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID", string.Empty);

            // Set here rather than waiting for a callback so a second call before the load
            // finishes is rejected by the check above.
            MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.LOADING;
        }
    }

    //show interstitial mopub ad if it is ready
    void ShowMopubAd()
    {
        
        if (!UserPrefs.isIgnoreAds)
        {
            Debug.Log("----------- Show MoPub Ad State: " + MoPubManager.INTERSTITIAL_AD_STATE);
            if (MoPubManager.INTERSTITIAL_AD_STATE == MoPubManager.INTERSTITIAL_STATES.READY)
            {
               
                // Same rule as in RequestForMopubAd. With localCount still 0 (nothing requested
                // yet), 0 % 3 is 0, but the != 0 test keeps it on the normal unit.
                if (localCount % 3 == 0 && localCount != 0) // For Alt Facebook Ad
                    MoPub.showInterstitialAd("YOUR_MOPUB_ALT_INTERSTITIAL_AD_UNIT_ID");
                else
                    MoPub.showInterstitialAd("YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID");

                // Invoke looks the method up by its string name, so renaming requestAdAgain
                // silently stops the re-request.
                Invoke("requestAdAgain", 4.0f);
            }
        }
    }

    //the method will call to request for mopub ad again
    void requestAdAgain()
    {
        RequestAd();
    }
    public void PlayHavenOnMoreGames()
    {
    }

    void OnApplicationPause(bool status)
    {
        if (status == true)
        {
            pauseTime = Time.realtimeSinceStartup;
        }
        else
        {
            // Example: paused at 100 s and resumed at 400 s gives 300, which is at least the 180 s
            // limit; only a log follows.
            timeDifference = Time.realtimeSinceStartup - pauseTime;
            if (timeDifference >= timeLimit)
            {
                Debug.Log("Change the state");
            }
        }
    }
    #endregion

    #region GoogleMobileAds
    public void ShowGoogleAd()
    {
        Debug.Log("AdsManagerGoogle:: Sending AdRequest for Admob");
        // A new interstitial object and new handler registrations are made on every call; the
        // previous object in the field is replaced.
        interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");

        // Build the request for the interstitial.
        AdRequest request = new AdRequest.Builder().Build();

        //Register a callback with the AdLoaded event.
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        //Register a callback with the AdFailedToLoad event.
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        interstitial.OnAdClosed += HandleOnAdClosed;

        interstitial.LoadAd(request);
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        // Build index 0 never shows an ad, even when one has loaded.
        if (Application.loadedLevel == 0)
        {
            return;
        }
        Debug.Log("AdsManagerGoogle:: OnAdLoaded event received. ");
        if (interstitial.IsLoaded())
        {
            Debug.Log("AdsManagerGoogle:: Ad Loaded");
            interstitial.Show();
        }
        else
        {
            Debug.Log("AdsManagerGoogle:: Ad not Loaded");
        }
    }
    /// <summary>
    /// Overload without event arguments, called from the main-menu coroutine; it shows whatever
    /// interstitial the field currently holds if that ad is loaded.
    /// </summary>
    public void HandleOnAdLoaded()
    {
        if (Application.loadedLevel == 0)
        {
            return;
        }

        Debug.Log("AdsManagerGoogle:: OnAdLoaded event received. ");
        if (interstitial.IsLoaded())
        {
            Debug.Log("AdsManagerGoogle:: Ad Loaded");
            interstitial.Show();
        }
        else
        {
            Debug.Log("AdsManagerGoogle:: Ad not Loaded");
        }
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("AdsManagerGoogle:: Interstitial Failed to load: " + args.Message);
    }

    public void HandleOnAdOpening(object sender, EventArgs args)
    {
        Debug.Log("AdsManagerGoogle:: Ad opening: ");
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        Debug.Log("AdsManagerGoogle:: Ad closed: ");
        // Releases the closed ad; ShowGoogleAd must be called again to get another.
        interstitial.Destroy();
    }
    #endregion
}
