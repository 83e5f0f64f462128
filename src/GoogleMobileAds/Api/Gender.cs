/*
 * Gender values in the ads API, with Unknown as the first value.
 */
#region


#endregion

namespace GoogleMobileAds.Api {
    public enum Gender {
        Unknown,
        Male,
        Female,
    }
}
