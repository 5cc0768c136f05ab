namespace SelbeRix.Common
{
    /// <summary>
    /// Told each time the player's GDPR consent changes; it reads the new state itself.
    /// </summary>
    public interface IGDPRObserver
    {
        void OnStateChanged();
    }
}
