/*
 * Keeps a single Unity Ads object alive across scenes, starts the SDK once, and shows rewarded and
 * interstitial placements. A rewarded ad pays out only when its result is Finished; a skipped or
 * failed ad pays nothing. The reward goes to one popup, found through each popup's static
 * Instance. Interstitials depend on Config's remove-ads check as well as on the placement being
 * ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Unity Ads. A finished rewarded ad is paid to the open popup that asked for it (as Purchaser routes
/// purchases); no interstitial is shown while remove-ads holds.
/// </summary>
public class AdsManager : MonoBehaviour
{
    private static AdsManager instance;
    public static AdsManager Instance { get => instance; }

    public string gameId = "1234567";
    public string rewardedPlacement = "rewardedVideo";
    public string interstitialPlacement = "video";
    public bool testMode = true;

    void Awake()
    {
        // A later copy destroys itself before reaching Initialize, so the SDK starts once and
        // Instance stays on the first object.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        Advertisement.Initialize(gameId, testMode);
    }

    public bool IsRewardedVideoLoaded()
    {
        return Advertisement.IsReady(rewardedPlacement);
    }

    public void ShowRewardedAds()
    {
        // When the placement is not ready, nothing is shown and no callback runs, so a caller
        // waiting for RewardAds_Receive gets nothing.
        if (IsRewardedVideoLoaded())
        {
            Advertisement.Show(rewardedPlacement, new ShowOptions { resultCallback = result =>
            {
                if (result == ShowResult.Finished)
                {
                    RewardAds_Receive();
                }
            }});
        }
    }

    private void RewardAds_Receive()
    {
        // The popups are checked in a fixed order: shop, then tower, lose and win. Only the first
        // one that is active is paid. If none is active, the reward is dropped.
        if (ShopPopup.Instance != null && ShopPopup.Instance.isActiveAndEnabled)
        {
            ShopPopup.Instance.RewardAds_Receive();
        }
        else if (TowerPopup.Instance != null && TowerPopup.Instance.isActiveAndEnabled)
        {
            TowerPopup.Instance.RewardAds_Receive();
        }
        else if (LosePopup.Instance != null && LosePopup.Instance.isActiveAndEnabled)
        {
            LosePopup.Instance.RewardAds_Receive();
        }
        else if (WinPopup.Instance != null && WinPopup.Instance.isActiveAndEnabled)
        {
            WinPopup.Instance.RewardAds_Receive();
        }
    }

    public bool IsInterstitialAd_Loaded()
    {
        // The remove-ads check comes first, so while it holds this returns false even when an ad
        // is ready, and ShowInterstitialAd does nothing.
        return !Config.CheckDayRemoveAds() && Advertisement.IsReady(interstitialPlacement);
    }

    public void ShowInterstitialAd()
    {
        if (IsInterstitialAd_Loaded())
        {
            Advertisement.Show(interstitialPlacement);
        }
    }

    public void ShowInterstitialAd_FinishedGame()
    {
        ShowInterstitialAd();
    }
}
