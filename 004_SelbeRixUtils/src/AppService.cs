using SelbeRix.Common;

namespace SelbeRix.App
{
    /// <summary>
    /// The player's GDPR consent as the game records it.
    /// </summary>
    public static class AppService
    {
        private static bool gdprOpen = false;
        private static bool userSetGdpr = false;

        public static bool IsGdprOpen()
        {
            return gdprOpen;
        }

        public static bool IsUserSetGdpr()
        {
            return userSetGdpr;
        }

        /// <summary>
        /// Records the consent and whether the player chose it, then tells every GDPR observer.
        /// </summary>
        public static void SetGdpr(bool isOpen, bool isUserSet)
        {
            gdprOpen = isOpen;
            userSetGdpr = isUserSet;
            GDPRObserverService.NotifyStateChanged();
        }
    }
}
