using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum specifying the position of the banner ad on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Ad position between TopLeft and TopRight.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Ad position between BottomLeft and BottomRight.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Ad position at the top left of the screen.
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Ad position at the top right of the screen.
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Ad position at the bottom left of the screen.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Ad position at the bottom right of the screen.
        /// </summary>
        BottomRight = 5,

        /// <summary>
        /// Ad position at the center of the screen.
        /// </summary>
        Center = 6
    }
}
