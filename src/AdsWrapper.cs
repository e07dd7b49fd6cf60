using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows ads through Unity Ads.
/// </summary>
public static class AdsWrapper
{
    public enum AdType { Video, Rewarded, Interstitial }

    /// <summary>
    /// Shows the ad after delay seconds.
    /// </summary>
    public static void ShowAds(float delay, AdType type)
    {
        DOTween.Sequence().SetDelay(delay).OnComplete(() => Show(type));
    }

    /// <summary>
    /// Shows the ad now with the given chance.
    /// </summary>
    public static void ShowAdsMaybe(float chance, AdType type)
    {
        if (Random.value < chance)
            Show(type);
    }

    /// <summary>
    /// Shows a rewarded ad; true when it was shown.
    /// </summary>
    public static bool ShowRewAds()
    {
        return Show(AdType.Rewarded);
    }

    static bool Show(AdType type)
    {
        if (!Advertisement.IsReady(type.ToString()))
            return false;
        Advertisement.Show(type.ToString());
        return true;
    }
}
