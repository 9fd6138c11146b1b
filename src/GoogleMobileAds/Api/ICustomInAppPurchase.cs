namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Interface unifying an user initiated in-app purchase.
    /// <p/>
    /// Could either be a custom purchase or a default purchase supported by the SDK.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// The SKU of the purchase being resolved.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records what action the user took on this purchase.
        /// </summary>
        /// <param name="resolution">Resolution of the purchase,
        /// e.g. failure, success, cancelled.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
