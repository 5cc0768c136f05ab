// The game's own ad delegate, as a game would write it: the ad tags it preloads.
using SelbeRix.Ads;

namespace SelbeRix.External
{
    public class GameAdDelegate : IAdDelegate
    {
        public GameAdDelegate(string[] interstitialTags, string[] rewardVideoTags)
        {
            InterstitialTags = interstitialTags;
            RewardVideoTags = rewardVideoTags;
        }

        public string[] InterstitialTags { get; private set; }
        public string[] RewardVideoTags { get; private set; }
    }
}
