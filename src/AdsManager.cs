/*
 * Shows Unity Ads videos for two placement ids set in the inspector, a plain one and a rewarded
 * one, and hands the caller's callback to the ad as its result callback.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : Singleton<AdsManager>
{
    [SerializeField]
    private string VideoAdsKey;
    [SerializeField]
    private string RewardedVideoAdsKey;

    public void ShowAd(Action<ShowResult> showResult)
    {
        // If the placement is not ready, showResult is never invoked, so callers must not wait on
        // it.
        if (!IsReadyVideoAd()) return;
        var options = new ShowOptions { resultCallback = showResult };
        Advertisement.Show(VideoAdsKey, options);
    }

    public void ShowRewardedAd(Action<ShowResult> showResult)
    {
        if (!IsReadyRewardedAd()) return;
        var options = new ShowOptions { resultCallback = showResult };
        Advertisement.Show(RewardedVideoAdsKey, options);
    }

    public bool IsReadyVideoAd()
    {
        return Advertisement.IsReady(VideoAdsKey);
    }

    public bool IsReadyRewardedAd()
    {
        return Advertisement.IsReady(RewardedVideoAdsKey);
    }
}
