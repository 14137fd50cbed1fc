/*
 * Wraps Unity Ads for the GameManager on the same object. It initializes the service at start,
 * shows a rewarded or plain video when an ad is ready, and routes the result back to GameManager.
 * A finished rewarded ad from ShowAdReward calls ComeBackWithAds, while any result from the other
 * two show methods restarts the level. If no ad is ready, nothing is shown and no callback runs.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdActive : MonoBehaviour
{
    GameManager gmScript;
    public bool showAd;
    public bool showAdVideoSkip;
    string gameId = "YOUR_GAME_ID";
    bool testMode = true;
    // Start is called before the first frame update
    void Start()
    {
        gmScript = gameObject.GetComponent<GameManager>();
        Advertisement.Initialize(gameId, testMode);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ShowAdReward()
    {
        // showAd is raised before the readiness check and is cleared only by handleAdResult, so it
        // stays true when no ad could be shown.
        showAd = true;
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = handleAdResult });
        }

    }
    public void ShowAdVideo()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("video", new ShowOptions() { resultCallback = handleAdResultVideo });
        }
    }
    public void restartAdReward()
    {
        if (Advertisement.IsReady())
        {
            // Uses the rewarded placement but the video handler, so the level restarts whether or
            // not the ad is watched.
            Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = handleAdResultVideo });
        }
    }
    void handleAdResult(ShowResult result)
    {
        switch (result) {
            case ShowResult.Finished:
                Debug.Log("Restart");
                showAd = false;
                gmScript.ComeBackWithAds();
                break;
            case ShowResult.Skipped:
                showAd = false;
                Debug.Log("Player did not fully watch the ad");
                break;
            case ShowResult.Failed:
                showAd = false;
                Debug.Log("Player failed to launch the ad");
                break;
        }
    }
    void handleAdResultVideo(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                gmScript.RestartLevel();
                break;
            case ShowResult.Skipped:
                gmScript.RestartLevel();
                break;
            case ShowResult.Failed:
                gmScript.RestartLevel();
                break;
        }
    }
   

}
