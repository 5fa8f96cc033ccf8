// Stand-in for the ad network's manager (interstitials, rewarded videos, the no-ads purchase).
// No ad network is reached here: nothing is loaded unless the host says so, no-ads is unpaid unless
// a test sets it, and ShowInterstitial shows nothing but raises the interstitial's close at once.
using UnityEngine;
using UnityEngine.Events;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    public bool isInterstitialLoaded;
    public bool isRewardedVideoLoaded;
    // Called when the interstitial closes; the debrief sets it before showing one.
    public UnityAction onInterstitialClosed;

    private bool isNoAdsPurchased;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public bool IsNoAdsPurchased()
    {
        return isNoAdsPurchased;
    }

    public void SetNoAdsPurchased(bool _value)
    {
        isNoAdsPurchased = _value;
    }

    public bool IsInterstitialLoaded()
    {
        return isInterstitialLoaded;
    }

    public bool IsRewardedVideoLoaded()
    {
        return isRewardedVideoLoaded;
    }

    public void ShowInterstitial()
    {
        if (onInterstitialClosed != null) onInterstitialClosed();
    }
}
