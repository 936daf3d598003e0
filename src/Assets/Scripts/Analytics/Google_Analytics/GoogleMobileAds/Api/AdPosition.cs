namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the position of a banner ad on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Displays a banner at the top of the screen that is horizontally centered.
        /// </summary>
        Top,
        /// <summary>
        /// Displays a banner at the bottom of the screen that is horizontally
        /// centered.
        /// </summary>
        Bottom,
        /// <summary>
        /// Displays a banner at the top left of the screen.
        /// </summary>
        TopLeft,
        /// <summary>
        /// Displays a banner at the top right of the screen.
        /// </summary>
        TopRight,
        /// <summary>
        /// Displays a banner at the bottom left of the screen.
        /// </summary>
        BottomLeft,
        /// <summary>
        /// Displays a banner at the bottom right of the screen.
        /// </summary>
        BottomRight
    };
}
