/*
 * Keeps one persistent Appodeal rewarded-video manager that panels ask to play an ad and that pays
 * the reward back to them. The first instance registers as the static Instance and survives scene
 * loads, and later copies destroy themselves. Start initializes the SDK for rewarded and
 * interstitial ads and registers this object for rewarded callbacks. ShowRewardedVideo remembers
 * the requesting panel, and the finished callback tells that panel to grant its reward and logs
 * analytics.
 */
using UnityEngine;

using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AdsManager : MonoBehaviour, IRewardedVideoAdListener {
    public static AdsManager Instance;

    public string AppKey;
    public string UnityId;

    public bool UnityTestMode;
    
    public const int RewardPoints = 500;

    private RewardedAdPanelScript _lastRequester;

    private void Awake() {
        // Unity's overloaded bool check treats a destroyed earlier instance as absent, so a new
        // copy can take over.
        if (!Instance) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            // Only a different object is destroyed, so a repeated Awake on the registered instance
            // leaves it alone.
            if (!ReferenceEquals(Instance, this)) {
                Destroy(gameObject);
            }
        }
    }

    void Start() {
        Appodeal.initialize(AppKey, Appodeal.REWARDED_VIDEO | Appodeal.INTERSTITIAL);
        Appodeal.setRewardedVideoCallbacks(this);

        if (Application.isEditor)
            UnityTestMode = true;
    }

    public void ShowRewardedVideo(RewardedAdPanelScript requester) {
        // The requester is stored before the load check, so the finished callback reaches the
        // latest panel that asked.
        _lastRequester = requester;
        AnalyticManager.Instance.RewardRequested();
        // The request is logged even when no video is loaded, but only a loaded video is shown and
        // logged as shown.
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO)) {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
            AnalyticManager.Instance.RewardShown();
        }
    }

    private void HandleShowResult() {
        
    }

    public void ShowInterstitial() {
    }

    public void onRewardedVideoLoaded(bool precache) {
    }

    public void onRewardedVideoFailedToLoad() {
    }

    public void onRewardedVideoShown() {
    }

    public void onRewardedVideoFinished(double amount, string name) {
        _lastRequester.OnVideoFinished();
        AnalyticManager.Instance.RewardedVideoFinishedCallback();
    }

    public void onRewardedVideoClosed(bool finished) {
    }

    public void onRewardedVideoExpired() {
    }
}
