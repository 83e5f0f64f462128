/// <summary>
/// Lists the kinds of video zone: none, interstitial, or V4VC.
/// </summary>
public enum ADCVideoZoneType
{
    None,
    Interstitial,
    V4VC
};
