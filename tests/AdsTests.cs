/*
 * Drives AdsService with a StandInAdClient and a GameAdDelegate that lists interstitial tags i1
 * and i2 and reward tag r1. Each test then reads the client's Calls log, the status callbacks, and
 * a StandInAdsTracker set on GameAnalytics.TrackService. The client's Fill, Fail, Click, Close and
 * ClickBanner methods play the ad network's side of each event. AdsService and the tracker slot
 * are static, so each test calls Init, which replaces the client, delegate and tracker an earlier
 * test left behind.
 */
using System.Collections.Generic;
using SelbeRix.Ads;
using SelbeRix.Analytics;
using SelbeRix.App;
using SelbeRix.External;
using Xunit;

namespace SelbeRix.Tests
{
    public class AdsTests
    {
        private const string I = StandInAdClient.Interstitial;
        private const string RV = StandInAdClient.RewardVideo;

        /// <summary>
        /// The tracker slot is set first, and a null tracker clears one left by an earlier test.
        /// supportTags decides whether the client preloads per tag, and autoTrack decides whether
        /// ad events reach the tracker.
        /// </summary>
        private static StandInAdClient Init(bool supportTags, bool autoTrack, StandInAdsTracker tracker = null)
        {
            GameAnalytics.TrackService = tracker;
            var client = new StandInAdClient(supportTags);
            AdsService.Init(client, new GameAdDelegate(new[] { "i1", "i2" }, new[] { "r1" }), autoTrack);
            return client;
        }

        [Fact]
        public void InitAppliesConsentAndPreloadsOncePerTag()
        {
            AppService.SetGdpr(true, true);
            // Consent set earlier reaches the client before any fetch. With tag support each
            // listed tag is fetched once; without it each ad type is fetched once with an empty
            // tag.
            Assert.Equal(new[] { "SetGdpr True", "Fetch interstitial i1", "Fetch interstitial i2", "Fetch rewardVideo r1" },
                         Init(true, false).Calls);
            Assert.Equal(new[] { "SetGdpr True", "Fetch interstitial ", "Fetch rewardVideo " }, Init(false, false).Calls);
        }

        [Fact]
        public void WithoutClientEveryCallIsANoOp()
        {
            // A null client and a null delegate are accepted, and each call below returns its
            // empty value without running a status callback.
            AdsService.Init(null, null, true);
            var statuses = new List<object>();
            AdsService.ShowBanner("b", BannerPosition.Top);
            AdsService.ShowInterstitial("i1", s => statuses.Add(s));
            AdsService.ShowRewardVideo("r1", s => statuses.Add(s));
            Assert.Equal(0f, AdsService.GetBannerHeightPixel());
            Assert.False(AdsService.IsInterstitialAvailable("i1"));
            Assert.False(AdsService.IsRewardVideoAwailable("r1"));
            Assert.Empty(statuses);
        }

        [Fact]
        public void BannerShowHideAndHeight()
        {
            StandInAdClient client = Init(true, false);
            AdsService.ShowBanner("b", BannerPosition.Top);
            // AdsService reports 50 while the banner shows and 0 once it is hidden.
            Assert.Equal(50f, AdsService.GetBannerHeightPixel());
            AdsService.HideBanner("b");
            Assert.Equal(0f, AdsService.GetBannerHeightPixel());
            Assert.Contains("ShowBanner b Top", client.Calls);
        }

        [Fact]
        public void InterstitialShowsOnceLoadedAndReportsItsStatus()
        {
            StandInAdClient client = Init(true, false);
            var statuses = new List<InterstitialStatus>();
            // Nothing has been filled yet, so the callback gets NotReady at once.
            AdsService.ShowInterstitial("i1", statuses.Add);
            Assert.False(AdsService.IsInterstitialAvailable("i1"));

            client.Fill(I, "i1");
            Assert.True(AdsService.IsInterstitialAvailable("i1"));
            AdsService.ShowInterstitial("i1", statuses.Add);
            client.Close(true);

            Assert.Equal(new[] { InterstitialStatus.NotReady, InterstitialStatus.Close }, statuses);
            // The show uses up the loaded ad, so after the close it is no longer available.
            Assert.False(AdsService.IsInterstitialAvailable("i1"));
        }

        [Fact]
        public void RewardVideoShowsOnceLoadedAndReportsItsStatus()
        {
            StandInAdClient client = Init(true, false);
            var statuses = new List<RewardVideoStatus>();
            AdsService.ShowRewardVideo("r1", statuses.Add);

            AdsService.FetchRewardVideo("r1");
            client.Fill(RV, "r1");
            Assert.True(AdsService.IsRewardVideoAwailable("r1"));
            AdsService.ShowRewardVideo("r1", statuses.Add);
            // A close with false, which the tracker shows as completed=False, is reported to the
            // callback as Failed.
            client.Close(false);

            Assert.Equal(new[] { RewardVideoStatus.NotReady, RewardVideoStatus.Failed }, statuses);
        }

        [Fact]
        public void AdEventsReachTheTrackerOnlyWithAutoTrack()
        {
            var tracker = new StandInAdsTracker();
            StandInAdClient client = Init(true, true, tracker);
            client.Fill(RV, "r1");
            // The failed load of i2 sets the lastFailed flag carried by the reward events that
            // follow, and the later fill of i1 clears it again.
            client.Fail(I, "i2", "no fill");
            AdsService.ShowRewardVideo("r1", null);
            client.Click();
            client.Close(true);
            client.Fill(I, "i1");
            AdsService.ShowInterstitial("i1", null);
            // A null status callback is accepted, and this interstitial close adds no tracker
            // entry.
            client.Close(false);
            AdsService.ShowBanner("b", BannerPosition.Bottom);
            client.ClickBanner("b");
            // The reward video was used up by its show, so it is fetched again before the second
            // fill.
            AdsService.FetchRewardVideo("r1");
            client.Fill(RV, "r1");
            AdsService.ShowRewardVideo("r1", null);
            client.Close(false);

            // Each entry gives the kind (rv, s or b), the network, the tag and lastFailed;
            // reward-video closes also carry completed.
            Assert.Equal(new[]
            {
                "shown rv StandInNetwork r1 lastFailed=True",
                "click rv StandInNetwork r1 lastFailed=True",
                "closed rv StandInNetwork r1 completed=True lastFailed=True",
                "shown s StandInNetwork i1 lastFailed=False",
                "shown b StandInNetwork b lastFailed=False",
                "click b StandInNetwork b lastFailed=False",
                "shown rv StandInNetwork r1 lastFailed=False",
                "closed rv StandInNetwork r1 completed=False lastFailed=False",
            }, tracker.Events);

            var untracked = new StandInAdsTracker();
            client = Init(true, false, untracked);
            client.Fill(I, "i1");
            AdsService.ShowInterstitial("i1", null);
            client.Click();
            // Without autoTrack the tracker receives nothing, even for a show and a click.
            Assert.Empty(untracked.Events);
        }

        [Fact]
        public void ConsentChangeReachesTheClient()
        {
            StandInAdClient client = Init(false, false);
            AppService.SetGdpr(false, true);
            // The first argument of SetGdpr is what the client receives, and the newest entry in
            // Calls shows it.
            Assert.Equal("SetGdpr False", client.Calls[client.Calls.Count - 1]);
            AppService.SetGdpr(true, true);
            Assert.Equal("SetGdpr True", client.Calls[client.Calls.Count - 1]);
        }
    }
}
