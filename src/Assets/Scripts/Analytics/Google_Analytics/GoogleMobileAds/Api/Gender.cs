namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the gender of the user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender identity of the user is unknown.
        /// </summary>
        Unknown,
        /// <summary>
        /// User is male.
        /// </summary>
        Male,
        /// <summary>
        /// User is female.
        /// </summary>
        Female
    };
}
