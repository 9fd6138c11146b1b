namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes the types of Native Ads (not in express mode) that can be loaded by a
    /// publisher.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// These ads are defined by a template according to a string ID.
        /// </summary>
        CustomTemplate
    }
}
