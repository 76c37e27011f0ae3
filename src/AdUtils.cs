/*
 * Shows Unity Ads interstitials only once Advertisement reports ready; ShowFinishInterstitialAd
 * quits after the ad's result callback, or at once when none is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Interstitial ads on Unity Ads' default zone.
/// </summary>
public class AdUtils
{
	public static void LoadInterstitialAd()
	{
		if (!Advertisement.isInitialized)
			Advertisement.Initialize (GameDefine.UNITY_ADS_GAME_ID);
	}

	public static void ShowInterstitialAd()
	{
		if (Advertisement.IsReady ())
			Advertisement.Show ();
	}

	public static void ShowRandomInterstitialAd(int n)
	{
		// Range's upper bound is exclusive, so the ad is tried with chance 1/n; n = 1 always
		// tries.
		if (Random.Range (0, n) == 0)
			ShowInterstitialAd ();
	}

	public static void ShowFinishInterstitialAd()
	{
		if (Advertisement.IsReady ())
			Advertisement.Show (null, new ShowOptions { resultCallback = result => Application.Quit () });
		else
			Application.Quit ();
	}
}
