// Stand-in for the game's analytics tracker (an outside analytics SDK behind IAdsTrack): it
// records and logs each ad event it is given.
using System.Collections.Generic;
using SelbeRix.Analytics;
using SelbeRix.Utils;

namespace SelbeRix.External
{
    public class StandInAdsTracker : IAdsTrack
    {
        public readonly List<string> Events = new List<string>();

        private void Record(string adEvent)
        {
            Events.Add(adEvent);
            Debugger.LogFormat("track", "{0}", adEvent);
        }

        public void LogAdShown(string adType, string adProvider, string adTag, bool isLastAdFailed)
        {
            Record("shown " + adType + " " + adProvider + " " + adTag + " lastFailed=" + isLastAdFailed);
        }

        public void LogAdClick(string adType, string adProvider, string adTag, bool isLastAdFailed)
        {
            Record("click " + adType + " " + adProvider + " " + adTag + " lastFailed=" + isLastAdFailed);
        }

        public void LogAdClosed(string adType, string adProvider, string adTag, bool completed, bool isLastAdFailed)
        {
            Record("closed " + adType + " " + adProvider + " " + adTag + " completed=" + completed + " lastFailed=" + isLastAdFailed);
        }
    }
}
