// Stand-in for the GREE Ads Reward SDK: prints the app info and actions it would have sent.
using UnityEngine;

public static class GreeAdsReward
{
	public static void setAppInfo(string siteId, string siteKey, bool useSandbox)
	{
		Debug.Log("GreeAdsReward: app info site " + siteId + (useSandbox ? " (sandbox)" : ""));
	}

	public static void sendAction(string campaignId, string advertisement, string urlScheme)
	{
		Debug.Log("GreeAdsReward: action for campaign " + campaignId + ", advertisement " + advertisement + ", url scheme " + urlScheme);
	}
}
