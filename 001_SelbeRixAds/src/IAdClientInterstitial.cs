namespace SelbeRix.Ads {
	
	using System;
	
	using Utils;

	public partial interface IAdClient {
		
		/// <summary>
		/// Inicjalizuje zaladowanie reklamy
		/// </summary>
		/// <param name="adTag">Identyfikator reklamy dla danego kraju</param>
		void FetchInterstitial(string adTag);
		
		/// <summary>
		/// Informuje czy reklama zostala zaladowana
		/// </summary>
		/// <param name="adTag">Identyfikator reklamy dla danego kraju</param>
		bool IsInterstitialAvailable(string adTag);
		
		/// <summary>
		/// Wyswietla reklame
		/// </summary>
		void ShowInterstitial(string adTag, Action<InterstitialStatus> callback);
		
		/// <summary>
		/// Ustala listenery
		/// </summary>
		/// <param name="listener">Metoda obslugi sygnalu</param>
		void SetListenerInterstitialOpened(Action<string> listener);
		void SetListenerInterstitialClicked(Action<string> listener);
		void SetListenerInterstitialClosed(Action<string> listener);
		void SetListenerInterstitialLoaded(Action<string> listener);
		/// <summary>
		/// The second string passed to the load-failed listener accompanies the ad tag.
		/// </summary>
		void SetListenerInterstitialLoadFailed(Action<string, string> listener);
		}
	}
