// Stand-in for the Google Mobile Ads SDK (namespace GoogleMobileAds.Api): the types that src/ names, and a
// plain InterstitialAd that logs instead of showing an ad. Not the ad service.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class InterstitialAd
    {
        public string adUnitId;
        bool _loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { _loaded = true; UnityEngine.Debug.Log("InterstitialAd requested: " + adUnitId); }
        public bool IsLoaded() { return _loaded; }
        public void Show() { UnityEngine.Debug.Log("InterstitialAd shown: " + adUnitId); }
    }
}
