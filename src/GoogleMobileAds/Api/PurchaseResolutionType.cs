namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes the result of a purchase from the user.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// The purchase failed.
        /// </summary>
        Failure,

        /// <summary>
        /// The purchase succeeded.
        /// </summary>
        Success,

        /// <summary>
        /// The user cancelled the purchase.
        /// </summary>
        Cancelled,

        /// <summary>
        /// The product did not exist in the play store.
        /// </summary>
        InvalidProduct
    }
}
