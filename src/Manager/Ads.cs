/*
 * Holds one shared interstitial ad. The first read of manager builds the instance, and its
 * constructor starts loading an ad. ShowInterstitial shows the ad only when ads are enabled and
 * loading has finished, then requests the next one at once.
 */
using GoogleMobileAds.Api;

namespace Manager
{
    public class Ads
    {
        static Ads _manager;
        public static Ads manager
        {
            get
            {
                if (_manager == null)
                {
                    _manager = new Ads();
                }
                return _manager;
            }
        }

        InterstitialAd _interstitial;

        public Ads()
        {
            RequestInterstitial();
        }

        // an interstitial loads over time: ask for the next one now, show it when it has loaded
        void RequestInterstitial()
        {
            _interstitial = new InterstitialAd(PathGame.ADSMOB_FULLADS);
            _interstitial.LoadAd(new AdRequest.Builder().Build());
        }

        public void ShowInterstitial()
        {
            if (!PathGame.IS_ADS)
            {
                return;
            }
            // An ad that has not finished loading is skipped, not queued; the next call checks
            // again.
            if (_interstitial.IsLoaded())
            {
                _interstitial.Show();
                RequestInterstitial();
            }
        }
    }
}
