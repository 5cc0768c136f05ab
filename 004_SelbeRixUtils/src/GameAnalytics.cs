namespace SelbeRix.Analytics
{
    /// <summary>
    /// Holds the analytics tracker that the game hands in; services cast it to the tracking
    /// interfaces that they need.
    /// </summary>
    public static class GameAnalytics
    {
        public static object TrackService { get; set; }
    }
}
