namespace SelbeRix.Analytics
{
    /// <summary>
    /// Ad events sent to analytics; adType is "b" banner, "s" interstitial or "rv" reward video.
    /// </summary>
    public interface IAdsTrack
    {
        void LogAdShown(string adType, string adProvider, string adTag, bool isLastAdFailed);

        void LogAdClick(string adType, string adProvider, string adTag, bool isLastAdFailed);

        void LogAdClosed(string adType, string adProvider, string adTag, bool completed, bool isLastAdFailed);
    }
}
