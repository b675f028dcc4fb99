// Stand-in for the game's Google Mobile Ads singleton. There is no ad network here: a request loads
// one ad, and a show shows a loaded one, says so in the log, and uses it up.
using UnityEngine;

public class GoogleMobileAdsScript
{
    public static GoogleMobileAdsScript Instance = new GoogleMobileAdsScript();
    public bool interstitialLoaded;
    public bool rewardBasedVideoLoaded;

    public void RequestInterstitial()
    {
        interstitialLoaded = true;
    }

    public void ShowInterstitial()
    {
        if (interstitialLoaded)
        {
            Debug.Log("Google interstitial shown");
            interstitialLoaded = false;
        }
    }

    public void RequestRewardBasedVideo()
    {
        rewardBasedVideoLoaded = true;
    }

    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideoLoaded)
        {
            Debug.Log("Google rewarded video shown");
            rewardBasedVideoLoaded = false;
        }
    }
}
