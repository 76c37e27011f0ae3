/// <summary>
/// Sound clip names and Unity Ads ids.
/// </summary>
public class GameDefine
{
	public const string BGM_MAIN = "bgm_main";
	public const string SE_PUT = "se_put";
	public const string SE_ERASE = "se_erase";
	public const string SE_CLEAR = "se_clear";
	public const string SE_GAME_OVER = "se_game_over";
	public const string UNITY_ADS_ZONE_ID = "rewardedVideoZone";
	// A placeholder for the publisher's id.
	public const string UNITY_ADS_GAME_ID = "0000000";
}
