using System;
using UnityEngine;

/// <summary>
/// Passes the account parameters to GreeAdsReward.
/// </summary>
public class GreeAdsRewardManager : MonoBehaviour
{
    /// <summary>
    /// アンドロイド用のパラメータ
    /// </summary>
    [SerializeField]
    private AccountInfo accountInfoAndroid;
    /// <summary>
    /// IOS用のパラメータ
    /// </summary>
    [SerializeField]
    private AccountInfo accounInfoIOS;
    /// <summary>
    /// Aus Smart Pass.
    /// </summary>
    [SerializeField]
    private AccountInfo accountInfoAuSmartPass;

    private AccountInfo info ()
    {
        // Each build sends its own account: iOS, the au Smart Pass build (scripting define
        // AU_SMART_PASS), else Android.
        #if UNITY_IOS
        return accounInfoIOS;
        #elif AU_SMART_PASS
        return accountInfoAuSmartPass;
        #else
        return accountInfoAndroid;
        #endif
    }

    [System.Serializable]
    public class AccountInfo
    {
        public string siteId;
        public string siteKey;
        public bool useSandbox;
        public string campaignID;
        public string advertisement;
        public string url_scheme;
    }

    public void SendID ()
    {
        // Values are trimmed because inspector strings may carry surrounding whitespace. A null
        // field would throw here.
        GreeAdsReward.setAppInfo (info ().siteId.Trim (), info ().siteKey.Trim (), info ().useSandbox);
    }

    public void SendCV ()
    {
        GreeAdsReward.sendAction (info ().campaignID.Trim (), info ().advertisement.Trim (), info ().url_scheme.Trim ());
    }
}
