/*
 * Wraps a rewarded-ad service: Show plays an ad when one is ready, or grants the reward at once in
 * the editor. Listener callbacks pause the game when an ad starts and record on close whether a
 * reward is due. Update then grants that reward on a later frame, once the time scale is above
 * zero. SetupRewardedAds must run before an ad shows, or close events never set the pending
 * reward.
 */
using TabTale.Plugins.PSDK;
using UnityEngine;

public class RewardedAds : MonoBehaviour
{
    public static RewardedAds init;
    private IPsdkRewardedAds  _rewardedAdsService;
    public void Awake()
    {
        init = this;
    }
	
    public void SetupRewardedAds()
    {
        // Each call adds these handlers again, so calling it twice would run every callback twice.
        PsdkRewardedAdsListnerService listner = PsdkRewardedAdsListnerService.Instance;

        listner.adWillShowEvent += adWillShow;
        listner.adDidClosedWithResultEvent += adDidClose;
        listner.adIsNotReadyEvent += adIsNotReady;
        listner.adIsReadyEvent += adIsReady;
    }

    public void InitRewardAdIds()
    {
        _rewardedAdsService = PSDKMgr.Instance.GetRewardedAdsService();

    }

    public void Show()
    {
        if (Application.isEditor)
        {
            RecieveReward();
        }
        else
        {
            if (_rewardedAdsService == null)
            {
                // Fetches the service here if InitRewardAdIds was not called first.
                _rewardedAdsService = PSDKMgr.Instance.GetRewardedAdsService();
            }

            if (_rewardedAdsService == null)
            {
                Debug.LogError("Null --- rewardedAds service");
                return;
            }

            Debug.Log("1) Is Rewarded Ad playing before show : " + _rewardedAdsService.IsAdPlaying());

            if (_rewardedAdsService.IsAdReady())
            {
                Debug.Log("Show Rewarded Ad");
                _rewardedAdsService.ShowAd();

                Debug.Log("pause unity");

                Debug.Log("2) Is Rewarded Ad playing after show : " + _rewardedAdsService.IsAdPlaying());
            }
            else
            {
                Debug.Log("RewardedAd  not ready !!");
                // When no ad is ready, the player sees a notification popup and gets no reward.
                PopupManager.Inst.LaunchPopup("Check internet connection.",14,PopupType.NOTIFICATION);
            }
        }
    }

    public bool IsAdReady()
    {
        if (_rewardedAdsService == null)
        {
            Debug.LogError("Null -- appShelf");
            return false;
        }
        return _rewardedAdsService.IsAdReady();
    }

    public bool IsAdPlaying()
    {
        if (_rewardedAdsService == null)
        {
            Debug.LogError("Null -- RewardedAds");
            return false;
        }
        return _rewardedAdsService.IsAdPlaying();
    }

    private void adIsReady()
    {
        Debug.Log("DemoRewardedAds::adIsReady !");
    }

    private bool gotReward;
    private void Update()
    {
        // The reward waits until time runs again after the ad's pause. RecieveReward clears the
        // flag, so each close grants at most one unlock.
        if (Time.timeScale > 0 && gotReward)
        {
            RecieveReward();
        }
    }

    private void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            // Returning to the app restores the time scale, which lets Update deliver a pending
            // reward.
            Time.timeScale = 1;
        }
    }

    public void RecieveReward()
    {
        gotReward = false;
        UnlockManager.Inst.UnlockMonsterSet();
    }

    private void adIsNotReady()
    {
        Debug.Log("DemoRewardedAds::adIsNotReady !");
    }

    private void adWillShow()
    {
        TempVariables.PauseGame(true);
        Debug.Log("DemoRewardedAds::adWillShow !");
    }

    private void adDidClose(bool shouldReward)
    {
        // A false result clears any pending reward.
        gotReward = shouldReward;
        TempVariables.PauseGame(false);
        Debug.Log("resume unity");
        Debug.Log("DemoRewardedAds::adDidClose !");
    }
}
