/*
 * Screen positions where a banner ad can be placed.
 */
#region


#endregion

namespace GoogleMobileAds.Api {
    public enum AdPosition {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
