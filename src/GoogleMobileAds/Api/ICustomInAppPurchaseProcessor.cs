namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Interface for components that handle in app purchase messages.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Event generated when a purchase has been triggered.
        /// </summary>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
