namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This enumeration describes the behavior and position of an ad banner.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Attaches the ad to the top of the view.
        /// </summary>
        Top,
        /// <summary>
        /// Attaches the ad to the bottom of the view.
        /// </summary>
        Bottom,
        /// <summary>
        /// Attaches the ad to the top-left of the view.
        /// </summary>
        TopLeft,
        /// <summary>
        /// Attaches the ad to the top-right of the view.
        /// </summary>
        TopRight,
        /// <summary>
        /// Attaches the ad to the bottom-left of the view.
        /// </summary>
        BottomLeft,
        /// <summary>
        /// Attaches the ad to the bottom-right of the view.
        /// </summary>
        BottomRight,
        /// <summary>
        /// Attaches the ad to the center of the view.
        /// </summary>
        Center
    }
}
