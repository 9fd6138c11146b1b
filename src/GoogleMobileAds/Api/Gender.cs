namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes the gender of an individual.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Default value - indicates that the publisher wishes to target ads independent of their
        /// gender.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Indicates that the user is male, or that a publisher wishes to target ads to males.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Indicates that the user is female, or that a publisher wishes to target ads to females.
        /// </summary>
        Female = 2,
    }
}
