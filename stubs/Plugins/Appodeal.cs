// Stand-in for the Appodeal Unity plugin (AppodealAds.Unity.Api / AppodealAds.Unity.Common).
// It holds only what src/ calls: no ad service is contacted and no payment is involved;
// a rewarded video "plays" at once by logging a line and calling the listener back.
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int REWARDED_VIDEO = 1;
        public const int INTERSTITIAL = 2;

        private static int _initializedTypes;
        private static IRewardedVideoAdListener _rewardedVideoListener;

        public static void initialize(string appKey, int adTypes)
        {
            _initializedTypes |= adTypes;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            _rewardedVideoListener = listener;
        }

        public static bool isLoaded(int adType)
        {
            return (_initializedTypes & adType) != 0;
        }

        public static bool show(int adType)
        {
            if (!isLoaded(adType) || (adType & REWARDED_VIDEO) == 0)
                return false;

            Debug.Log("Appodeal: rewarded video plays");
            if (_rewardedVideoListener != null)
            {
                _rewardedVideoListener.onRewardedVideoShown();
                _rewardedVideoListener.onRewardedVideoFinished(1, "reward");
                _rewardedVideoListener.onRewardedVideoClosed(true);
            }
            return true;
        }
    }
}

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool precache);
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
        void onRewardedVideoExpired();
    }
}
