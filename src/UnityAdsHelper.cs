/*
 * Wraps Unity Ads in static methods. Init starts the SDK with the configured game ID. IsReady
 * reports whether an ad can be shown, starting Init first when needed. ShowAd shows an ad in a
 * placement zone and routes the result to caller-given callbacks. The callbacks are held in static
 * fields until HandleShowResult runs, so a second ShowAd before the first ad ends replaces the
 * first caller's callbacks.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements; 

public class UnityAdsHelper 
{
    /// <summary>
    /// Shared by every ShowAd call and read back in HandleShowResult.
    /// </summary>
    private static Action _handleFinished;
    private static Action _handleSkipped;
    private static Action _handleFailed;
    private static Action _onContinue;

    public static string unityAdsIosGameID = "YOUR_IOS_GAME_ID";
    public static string unityAdsAndroidGameID = "YOUR_ANDROID_GAME_ID";

    public static void Init()
    {
        string gameId = null;
        // gameId is read only from the Android field; unityAdsIosGameID is not used here.
        gameId = unityAdsAndroidGameID;

        // Unsupported platforms, an already initialized SDK and an empty ID are each only logged,
        // with no initialization attempted.
        if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unity Ads is not supported on the current runtime platform.");
        }
        else
        {
            if (Advertisement.isInitialized)
            {
                Debug.LogWarning("Unity Ads is already initialized.");
            }
            else
            {
                if (string.IsNullOrEmpty(gameId))
                {
                    Debug.LogError("The game ID value is not set. A valid game ID is required to initialize Unity Ads.");
                }
                else
                {
                    Advertisement.Initialize(gameId);
                }
            }
        }
    }

    public static bool isShowing 
    {
        get {return Advertisement.isShowing;}
    }

    public static bool isSupported 
    {
        get {return Advertisement.isSupported;}
    }

    public static bool isInitialized 
    {
        get {return Advertisement.isInitialized;}
    }

    public static bool IsReady()
    {
        // Returns false whenever the SDK was not yet initialized, even if Init starts it now, so
        // callers must ask again later.
        if (IsInit() == false)
        {
            Init(); 
            return false; 
        }
        return Advertisement.IsReady();
    }

    public static bool IsInit()
    {
        return Advertisement.isInitialized; 
    }

    public static void ShowAd()
    {
        // A null zone means the default placement.
        ShowAd((string)null, null, null, null, null);
    }

    public static void ShowAd(string zoneID)
    {
        ShowAd(zoneID, null, null, null, null);
    }

    public static void ShowAd(string zoneID, Action handleFinished)
    {
        ShowAd(zoneID, handleFinished, null, null, null);
    }

    public static void ShowAd(string zoneID, Action handleFinished, Action handleSkipped)
    {
        ShowAd(zoneID, handleFinished, handleSkipped, null, null);
    }

    public static void ShowAd(string zoneID, Action handleFinished, Action handleSkipped, Action handleFailed)
    {
        ShowAd(zoneID, handleFinished, handleSkipped, handleFailed, null);
    }

    public static void ShowAd(string zoneID, Action handleFinished, Action handleSkipped, Action handleFailed, Action onContinue)
    {
        // An empty zone becomes null, so the default placement is used and the warning names it
        // "default".
        if (string.IsNullOrEmpty(zoneID))
        {
            zoneID = null;
        }

        // Stored before showing because the result arrives later through HandleShowResult.
        _handleFinished = handleFinished;
        _handleSkipped = handleSkipped;
        _handleFailed = handleFailed;
        _onContinue = onContinue;

        if (Advertisement.IsReady(zoneID)) {
            Debug.Log("Showing ad now...");
            var options = new ShowOptions {resultCallback = HandleShowResult};
            Advertisement.Show(zoneID, options);
        }
        else {
            Debug.LogWarning("Unable to show ad. The ad placement zone " + (ReferenceEquals(zoneID, null) ? "default" : zoneID) + " is not ready.");
            // When no ad is ready, only handleFailed runs, right away; onContinue is not called on
            // this path.
            if (!ReferenceEquals(handleFailed, null))
            {
                handleFailed();
            }
        }
    }

    private static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (!ReferenceEquals(_handleFinished, null))
                {
                    _handleFinished();
                }
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("The ad was skipped before reaching the end.");
                if (!ReferenceEquals(_handleSkipped, null))
                {
                    _handleSkipped();
                }
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                if (!ReferenceEquals(_handleFailed, null))
                {
                    _handleFailed();
                }
                break;
        }

        // onContinue runs after every result, following the callback that matched that result.
        if (!ReferenceEquals(_onContinue, null))
        {
            _onContinue();
        }
    }
}
