namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Operations available on an in-app purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// The product id (SKU) of the purchase.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Complete the transaction, on Android this method calls Consume the correct API on the
        /// system. On iOS this marks the transaction closed and released to the App Store.
        /// </summary>
        void FinishPurchase();
    }
}
