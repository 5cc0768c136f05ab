/*
 * Keeps the GDPR observers in a static list; AppService.SetGdpr calls NotifyStateChanged, which
 * tells them in the order they were added.
 */
using System.Collections.Generic;

namespace SelbeRix.Common
{
    public static class GDPRObserverService
    {
        private static readonly List<IGDPRObserver> observers = new List<IGDPRObserver>();

        public static void AddGDPRObserver(IGDPRObserver observer)
        {
            observers.Add(observer);
        }

        /// <summary>
        /// Tells every added observer that the consent changed.
        /// </summary>
        public static void NotifyStateChanged()
        {
            // Loops over a copy, so an observer may add another during the call without breaking
            // the loop.
            foreach (IGDPRObserver observer in observers.ToArray())
            {
                observer.OnStateChanged();
            }
        }
    }
}
