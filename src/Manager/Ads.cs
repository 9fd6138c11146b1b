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

        public void ShowInterstitial()
        {
            if (!PathGame.IS_ADS)
            {
                return;
            }
            InterstitialAd interstitial = new InterstitialAd(PathGame.ADSMOB_FULLADS);
            interstitial.LoadAd(new AdRequest.Builder().Build());
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
            }
        }
    }
}
