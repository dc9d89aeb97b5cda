using UnityEngine;

namespace GoogleMobileAds.Api
{
    // Represents the predefined position of the banner view in the app's UI.
    public enum AdPosition
    {
        /// <summary>
        /// The values are explicit, so reordering the members does not change them.
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6,
    }
}
