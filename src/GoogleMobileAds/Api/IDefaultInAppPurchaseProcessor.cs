namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Interface for components that can handle the processing of default in app purchase events.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes a completed in app purchase.
        /// </summary>
        /// <param name="result">The request that received the callback.</param>
        void ProcessCompletedInAppPurchase(
            IInAppPurchaseResult result);

        /// <summary>
        /// Determines whether an sku which is handled by this robot is valid purchase.
        /// </summary>
        /// <returns><c>true</c> if valid purchase; otherwise, <c>false</c>.</returns>
        /// <param name="sku">Sku.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the public key used for Security.VerifyPurchase on Android.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }
    }
}
