// Stand-in for an ad network's client (an outside ad SDK behind IAdClient). It records and logs
// what it is told and fires the listeners it was given. What a real network would decide comes
// from calls that a test or the example makes: Fill or Fail a pending fetch, ClickBanner, Click or
// Close the shown ad. Showing an ad that is not loaded answers NotReady.
using System;
using System.Collections.Generic;
using SelbeRix.Ads;
using SelbeRix.Utils;

namespace SelbeRix.External
{
    public class StandInAdClient : IAdClient
    {
        public const string Interstitial = "interstitial";
        public const string RewardVideo = "rewardVideo";

        public readonly List<string> Calls = new List<string>();
        public float BannerHeight = 50f;

        private readonly HashSet<string> fetching = new HashSet<string>();
        private readonly HashSet<string> loaded = new HashSet<string>();
        private readonly HashSet<string> banners = new HashSet<string>();
        private string shownKind;
        private string shownTag;
        private Action<InterstitialStatus> interstitialCallback;
        private Action<RewardVideoStatus> rewardVideoCallback;

        private Action<string> bannerOpened, bannerClicked, bannerHided;
        private Action<string> interstitialOpened, interstitialClicked, interstitialClosed, interstitialLoaded;
        private Action<string, string> interstitialLoadFailed, rewardVideoLoadFailed;
        private Action<string> rewardVideoOpened, rewardVideoClicked, rewardVideoLoaded;
        private Action<string, RewardVideoStatus> rewardVideoClosed;

        public StandInAdClient(bool supportTags)
        {
            SupportTags = supportTags;
        }

        public string AdProvider { get { return "StandInNetwork"; } }
        public string AdProviderShort { get { return "sin"; } }
        public bool SupportTags { get; private set; }
        public bool IsLastAdFailed { get; private set; }

        private void Record(string call)
        {
            Calls.Add(call);
            Debugger.LogFormat("adclient", "{0}", call);
        }

        public void SetGdpr(bool isOpen) { Record("SetGdpr " + isOpen); }

        public void ShowBanner(string adTag, BannerPosition bannerPosition)
        {
            Record("ShowBanner " + adTag + " " + bannerPosition);
            banners.Add(adTag);
            bannerOpened?.Invoke(adTag);
        }

        public void HideBanner(string adTag)
        {
            Record("HideBanner " + adTag);
            if (banners.Remove(adTag))
                bannerHided?.Invoke(adTag);
        }

        public float GetBannerHeightPixel() { return banners.Count > 0 ? BannerHeight : 0f; }

        public void FetchInterstitial(string adTag) { Fetch(Interstitial, adTag); }
        public void FetchRewardVideo(string adTag) { Fetch(RewardVideo, adTag); }
        public bool IsInterstitialAvailable(string adTag) { return loaded.Contains(Interstitial + ":" + adTag); }
        public bool IsRewardVideoAwailable(string adTag) { return loaded.Contains(RewardVideo + ":" + adTag); }

        private void Fetch(string kind, string adTag)
        {
            Record("Fetch " + kind + " " + adTag);
            fetching.Add(kind + ":" + adTag);
        }

        public void ShowInterstitial(string adTag, Action<InterstitialStatus> callback)
        {
            if (!Show(Interstitial, adTag))
            {
                callback?.Invoke(InterstitialStatus.NotReady);
                return;
            }
            interstitialCallback = callback;
            interstitialOpened?.Invoke(adTag);
        }

        public void ShowRewardVideo(string adTag, Action<RewardVideoStatus> callback)
        {
            if (!Show(RewardVideo, adTag))
            {
                callback?.Invoke(RewardVideoStatus.NotReady);
                return;
            }
            rewardVideoCallback = callback;
            rewardVideoOpened?.Invoke(adTag);
        }

        private bool Show(string kind, string adTag)
        {
            Record("Show " + kind + " " + adTag);
            if (!loaded.Remove(kind + ":" + adTag))
                return false;
            shownKind = kind;
            shownTag = adTag;
            return true;
        }

        /// <summary>
        /// The network fills a pending fetch; false when there was none.
        /// </summary>
        public bool Fill(string kind, string adTag)
        {
            if (!fetching.Remove(kind + ":" + adTag))
                return false;
            loaded.Add(kind + ":" + adTag);
            IsLastAdFailed = false;
            (kind == Interstitial ? interstitialLoaded : rewardVideoLoaded)?.Invoke(adTag);
            return true;
        }

        public bool Fail(string kind, string adTag, string error)
        {
            if (!fetching.Remove(kind + ":" + adTag))
                return false;
            IsLastAdFailed = true;
            (kind == Interstitial ? interstitialLoadFailed : rewardVideoLoadFailed)?.Invoke(adTag, error);
            return true;
        }

        public void ClickBanner(string adTag)
        {
            if (banners.Contains(adTag))
                bannerClicked?.Invoke(adTag);
        }

        /// <summary>
        /// The player clicks the ad that is shown.
        /// </summary>
        public void Click()
        {
            if (shownKind == Interstitial)
                interstitialClicked?.Invoke(shownTag);
            else if (shownKind == RewardVideo)
                rewardVideoClicked?.Invoke(shownTag);
        }

        /// <summary>
        /// The ad that is shown closes; a reward video watched to the end has Successed, else Failed.
        /// </summary>
        public void Close(bool watchedToEnd)
        {
            string kind = shownKind;
            shownKind = null;
            if (kind == Interstitial)
            {
                interstitialClosed?.Invoke(shownTag);
                interstitialCallback?.Invoke(InterstitialStatus.Close);
            }
            else if (kind == RewardVideo)
            {
                RewardVideoStatus status = watchedToEnd ? RewardVideoStatus.Successed : RewardVideoStatus.Failed;
                rewardVideoClosed?.Invoke(shownTag, status);
                rewardVideoCallback?.Invoke(status);
            }
        }

        public void SetListenerBannerOpened(Action<string> listener) { bannerOpened = listener; }
        public void SetListenerBannerClicked(Action<string> listener) { bannerClicked = listener; }
        public void SetListenerBannerHided(Action<string> listener) { bannerHided = listener; }
        public void SetListenerInterstitialOpened(Action<string> listener) { interstitialOpened = listener; }
        public void SetListenerInterstitialClicked(Action<string> listener) { interstitialClicked = listener; }
        public void SetListenerInterstitialClosed(Action<string> listener) { interstitialClosed = listener; }
        public void SetListenerInterstitialLoaded(Action<string> listener) { interstitialLoaded = listener; }
        public void SetListenerInterstitialLoadFailed(Action<string, string> listener) { interstitialLoadFailed = listener; }
        public void SetListenerRewardVideoOpened(Action<string> listener) { rewardVideoOpened = listener; }
        public void SetListenerRewardVideoClicked(Action<string> listener) { rewardVideoClicked = listener; }
        public void SetListenerRewardVideoClosed(Action<string, RewardVideoStatus> listener) { rewardVideoClosed = listener; }
        public void SetListenerRewardVideoLoaded(Action<string> listener) { rewardVideoLoaded = listener; }
        public void SetListenerRewardVideoLoadFailed(Action<string, string> listener) { rewardVideoLoadFailed = listener; }
    }
}
