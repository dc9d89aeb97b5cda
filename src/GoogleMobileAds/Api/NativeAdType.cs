namespace GoogleMobileAds.Api
{
    // Represents a listing of native ad format types.
    public enum NativeAdType
    {
        /// <summary>
        /// This is the only format type, so it is also the default value.
        /// </summary>
        CustomTemplate,
    }
}
