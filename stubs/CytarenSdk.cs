// Stand-in for the Cytaren ad SDK: it shows no ads. It counts the interstitials asked for, and
// reports each video ad as watched to the end by calling its callback.
using System;

public class CytarenSdk
{
    public static CytarenSdk Instance = new CytarenSdk();
    public int interstitialsShown;
    public int videoAdsShown;

    public void ShowInterstitial()
    {
        interstitialsShown++;
    }

    public static void ShowVideoAd(Action onWatched)
    {
        Instance.videoAdsShown++;
        onWatched();
    }
}
