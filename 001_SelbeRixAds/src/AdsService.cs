/*
 * Routes banner, interstitial and reward-video requests to one stored ad client, and passes the
 * client's lifecycle events to logging and, optionally, to analytics tracking. Init must run
 * first: it stores the client, applies the app's current GDPR state, registers a GDPR observer,
 * subscribes to the client's events and starts the first fetches. Every public method other than
 * Init checks for a missing client and then does nothing, or returns 0 or false. The event
 * handlers read the provider and last-failure flag from the stored client, and they are only
 * registered when Init received a client. Shown and click events are tracked for all three ad
 * types, but closing is tracked only for reward videos.
 */
namespace SelbeRix.Ads {
    using System;
    using SelbeRix.Analytics;
    using SelbeRix.App;
    using SelbeRix.Common;
    using SelbeRix.Utils;

    public class AdsService {

        /// <summary>
        /// Passed as the first argument to every Debugger.LogFormat call in this class.
        /// </summary>
        public const string logTag = "ads";

        /// <summary>
        /// The ad client.
        /// </summary>
        private static IAdClient adClient;

        /// <summary>
        /// Set only by Init, and it decides whether AdsTracker yields anything.
        /// </summary>
        public static bool AutoTrack {
            get;
            private set;
        }

        private static IAdsTrack AdsTracker {
            // Evaluated on each access, so it follows the current TrackService; it is null when
            // AutoTrack is false or when that service does not implement IAdsTrack, and every
            // tracking call below is then skipped.
            get { return AutoTrack ? GameAnalytics.TrackService as IAdsTrack : null; }
        }

        public static void Init(IAdClient mAdClient, IAdDelegate mAdDelegate, bool autoTrack) {
            AutoTrack = autoTrack;
            adClient = mAdClient;
            // Runs after adClient is assigned because GDPR ignores the flag while the client is
            // null, so swapping these two lines would lose the initial consent state.
            GDPR(AppService.IsGdprOpen());

            // listen gdpr change.
            GDPRObserverService.AddGDPRObserver(new AdsGDPRObserver());

            // With no client, AutoTrack and the GDPR observer are still set up, but no listeners
            // are registered and nothing is fetched.
            if(adClient != null) {
                // all client register callbacks.
                adClient.SetListenerBannerOpened(OnBannerOpened);
                adClient.SetListenerBannerClicked(OnBannerClicked);
                adClient.SetListenerBannerHided(OnBannerHided);

                adClient.SetListenerInterstitialLoaded(OnInterstitialLoaded);
                adClient.SetListenerInterstitialLoadFailed(OnInterstitialLoadFailed);
                adClient.SetListenerInterstitialOpened(OnInterstitialOpened);
                adClient.SetListenerInterstitialClicked(OnInterstitialClicked);
                adClient.SetListenerInterstitialClosed(OnInterstitialClosed);

                adClient.SetListenerRewardVideoLoaded(OnRewardVideoLoaded);
                adClient.SetListenerRewardVideoLoadFailed(OnRewardVideoLoadFailed);
                adClient.SetListenerRewardVideoOpened(OnRewardVideoOpened);
                adClient.SetListenerRewardVideoClicked(OnRewardVideoClicked);
                adClient.SetListenerRewardVideoClosed(OnRewardVideoClosed);

                // A tag-aware client gets one fetch per tag listed by the delegate, and a null tag
                // array is skipped; mAdDelegate is only read on this branch, so it must be
                // non-null whenever the client supports tags.
                if(adClient.SupportTags) {
                    string[] interstitialTags = mAdDelegate.InterstitialTags;
                    if(interstitialTags != null) {
                        for(int i = 0; i < interstitialTags.Length; i++) {
                            FetchInterstitial(interstitialTags[i]);
                        }
                    }

                    string[] rewardVideoTags = mAdDelegate.RewardVideoTags;
                    if(rewardVideoTags != null) {
                        for(int i = 0; i < rewardVideoTags.Length; i++) {
                            FetchRewardVideo(rewardVideoTags[i]);
                        }
                    }
                } else {
                    // A client without tag support gets a single fetch of each kind, using an
                    // empty tag.
                    FetchInterstitial("");
                    FetchRewardVideo("");
                }
            }
        }

        /// <summary>
        /// Without a client the flag is dropped rather than stored, so a call made before Init has
        /// no lasting effect; Init then reads AppService.IsGdprOpen again.
        /// </summary>
        public static void GDPR(bool isOpen) {
            // true: Using generic ads.
            // false: Using limited ads.
            if(adClient != null) {
                adClient.SetGdpr(isOpen);
            }
        }

        #region banner

        /// <summary>
        /// Short ad-type codes used as the first argument to the tracker: "b" for banners, "s" for
        /// interstitials, "rv" for reward videos.
        /// </summary>
        private const string AdTypeBanner = "b";
        
        public static void ShowBanner(string adTag, BannerPosition bannerPosition) {
            if(adClient != null) {
                Debugger.LogFormat(logTag, "ShowBanner provider:{0} tag:{1}", adClient.AdProvider, adTag);
                adClient.ShowBanner(adTag, bannerPosition);
            }
        }

        public static void HideBanner(string adTag) {
            if(adClient != null) {
                adClient.HideBanner(adTag);
            }
        }

        /// <summary>
        /// Returns 0 when no client is set, otherwise the client's own value.
        /// </summary>
        public static float GetBannerHeightPixel() {
            if(adClient == null) {
                return 0f;
            }
            return adClient.GetBannerHeightPixel();
        }

        /// <summary>
        /// Raises the banner opened event.
        /// </summary>
        private static void OnBannerOpened(string adTag) {
            Debugger.LogFormat(logTag, "OnBannerOpened provider:{0} tag:{1}", adClient.AdProvider, adTag);
            // The last argument is the client's IsLastAdFailed, read at the time of the event
            // rather than when the banner was requested.
            if(AdsTracker != null) AdsTracker.LogAdShown(AdTypeBanner, adClient.AdProvider, adTag, adClient.IsLastAdFailed);
        }

        private static void OnBannerClicked(string adTag) {
            Debugger.LogFormat(logTag, "OnBannerClicked provider:{0} tag:{1}", adClient.AdProvider, adTag);
            if(AdsTracker != null) AdsTracker.LogAdClick(AdTypeBanner, adClient.AdProvider, adTag, adClient.IsLastAdFailed);
        }

        /// <summary>
        /// Hiding is only logged and never reported to the tracker.
        /// </summary>
        private static void OnBannerHided(string adTag) {
            Debugger.LogFormat(logTag, "OnBannerHided provider:{0} tag:{1}", adClient.AdProvider, adTag);
        }
        #endregion

        #region interstitial

        private const string AdTypeInterstitial = "s";

        // makeSure whether specified ad is ready.
        public static bool IsInterstitialAvailable(string adTag) {
            // Reports false when there is no client, so callers see "not ready" instead of an
            // error.
            if(adClient != null) {
                return adClient.IsInterstitialAvailable(adTag);
            }
            return false;
        }

        /// <summary>
        /// Shows the interstitial.
        /// </summary>
        /// <param name="adTag">Ad tag.</param>
        /// <param name="callback">callback.</param>
        public static void ShowInterstitial(string adTag, Action<InterstitialStatus> callback) {
            if(adClient != null) {
                Debugger.LogFormat(logTag, "ShowInterstitial provider:{0} tag:{1}", adClient.AdProvider, adTag);
                // The callback is handed to the client as it is; with no client the method returns
                // without ever invoking it.
                adClient.ShowInterstitial(adTag, callback);
            }
        }

        /// <summary>
        /// Does nothing when there is no client; the client decides what to do with tags it does
        /// not know.
        /// </summary>
        public static void FetchInterstitial(string adTag) {
            if(adClient != null) {
                adClient.FetchInterstitial(adTag);
            }
        }

        private static void OnInterstitialLoaded(string adTag) {
            Debugger.LogFormat(logTag, "OnInterstitialLoaded provider:{0} tag:{1}", adClient.AdProvider, adTag);
        }

        /// <summary>
        /// Load failures are only logged; nothing here retries the fetch or notifies the tracker.
        /// </summary>
        private static void OnInterstitialLoadFailed(string adTag, string error) {
            Debugger.LogFormat(logTag, "OnInterstitialLoadFailed provider:{0} tag:{1} error:{2}", adClient.AdProvider, adTag, error);
        }

        private static void OnInterstitialOpened(string adTag) {
            Debugger.LogFormat(logTag, "OnInterstitialOpened provider:{0} tag:{1}", adClient.AdProvider, adTag);
            if(AdsTracker != null) AdsTracker.LogAdShown(AdTypeInterstitial, adClient.AdProvider, adTag, adClient.IsLastAdFailed);
        }

        private static void OnInterstitialClicked(string adTag) {
            Debugger.LogFormat(logTag, "OnInterstitialClicked provider:{0} tag:{1}", adClient.AdProvider, adTag);
            if(AdsTracker != null) AdsTracker.LogAdClick(AdTypeInterstitial, adClient.AdProvider, adTag, adClient.IsLastAdFailed);

        }

        /// <summary>
        /// Interstitial closes are only logged, unlike reward-video closes, which also go to the
        /// tracker.
        /// </summary>
        private static void OnInterstitialClosed(string adTag) {
            Debugger.LogFormat(logTag, "OnInterstitialClosed provider:{0} tag:{1}", adClient.AdProvider, adTag);
        }
        #endregion

        #region reward video
        private const string AdTypeRewardVideo = "rv";

        /// <summary>
        /// Returns false when there is no client, otherwise whatever the client reports for this
        /// tag.
        /// </summary>
        public static bool IsRewardVideoAwailable(string adTag) {
            if(adClient != null) {
                return adClient.IsRewardVideoAwailable(adTag);
            }
            return false;    
        }

        public static void ShowRewardVideo(string adTag, Action<RewardVideoStatus> callback) {
            if(adClient != null) {
                Debugger.LogFormat(logTag, "ShowRewardVideo provider:{0} tag:{1}", adClient.AdProvider, adTag);
                // As with interstitials, the callback is never invoked when no client is set.
                adClient.ShowRewardVideo(adTag, callback);
            }
        }

        /// <summary>
        /// Does nothing when there is no client, like FetchInterstitial.
        /// </summary>
        public static void FetchRewardVideo(string adTag) {
            if(adClient != null) {
                adClient.FetchRewardVideo(adTag);
            }
        }

        private static void OnRewardVideoLoaded(string adTag) {
            Debugger.LogFormat(logTag, "OnRewardVideoLoaded provider:{0} tag:{1}", adClient.AdProvider, adTag);
        }

        private static void OnRewardVideoLoadFailed(string adTag, string error) {
            Debugger.LogFormat(logTag, "OnRewardVideoLoadFailed provider:{0} tag:{1} error:{2}", adClient.AdProvider, adTag, error);
        }

        private static void OnRewardVideoOpened(string adTag) {
            Debugger.LogFormat(logTag, "OnRewardVideoOpened provider:{0} tag:{1}", adClient.AdProvider, adTag);
            if(AdsTracker != null) AdsTracker.LogAdShown(AdTypeRewardVideo, adClient.AdProvider, adTag, adClient.IsLastAdFailed);
        }

        private static void OnRewardVideoClicked(string adTag) {
            Debugger.LogFormat(logTag, "OnRewardVideoClicked provider:{0} tag:{1}", adClient.AdProvider, adTag);
            if(AdsTracker != null) AdsTracker.LogAdClick(AdTypeRewardVideo, adClient.AdProvider, adTag, adClient.IsLastAdFailed);
        }

        private static void OnRewardVideoClosed(string adTag, RewardVideoStatus rewardVideoStatus) {
            Debugger.LogFormat(logTag, "OnRewardVideoClosed provider:{0} tag:{1} status:{2}", adClient.AdProvider, adTag, rewardVideoStatus);
            // The completed flag is true only for RewardVideoStatus.Successed, and every other
            // status is reported as false; for example, a video closed with any status other than
            // Successed is logged as not completed.
            if(AdsTracker != null) AdsTracker.LogAdClosed(AdTypeRewardVideo, adClient.AdProvider, adTag, (rewardVideoStatus == RewardVideoStatus.Successed), adClient.IsLastAdFailed);
        }
        #endregion
    }
}
