namespace GoogleMobileAds.Api
{
    // Gender of the user used for ad targeting.
    public enum Gender
    {
        /// <summary>
        /// Unknown comes first, so it is the default value, 0.
        /// </summary>
        Unknown,
        Male,
        Female,
    }
}
