// Stand-in for the ConsoliAds ad SDK (and its namespace ConsoliDLL): no ad network is reached. Each ad
// shown is printed; a loaded rewarded video is available once, and showing it plays it to the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ConsoliDLL { }

public class ConsoliAds
{
    static ConsoliAds instance;
    readonly HashSet<int> loadedRewarded = new HashSet<int>();

    public static event Action onRewardedVideoAdCompletedEvent;

    public static ConsoliAds Instance => instance ?? (instance = new ConsoliAds());

    public void LoadRewarded(int placement) => loadedRewarded.Add(placement);

    public bool IsRewardedVideoAvailable(int placement) => loadedRewarded.Contains(placement);

    public void ShowRewardedVideo(int placement)
    {
        if (loadedRewarded.Remove(placement))
        {
            Debug.Log("ad: rewarded video " + placement);
            onRewardedVideoAdCompletedEvent?.Invoke();
        }
    }

    public void ShowInterstitial(int placement) => Debug.Log("ad: interstitial " + placement);

    internal static void Reset()
    {
        instance = null;
        onRewardedVideoAdCompletedEvent = null;
    }
}
