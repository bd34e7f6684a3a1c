/// <summary>
/// Holds one static string setting, the rewarded video placement id.
/// </summary>
public class ConfigData
{
    public static string AdsPlacementId = "rewardedVideo";
}
