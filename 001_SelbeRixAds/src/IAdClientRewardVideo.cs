namespace SelbeRix.Ads {
	
	using System;
	
	using Utils;
	
	public partial interface IAdClient {
		
		/// <summary>
		/// Inicjalizuje zaladowanie reklamy
		/// </summary>
		/// <param name="adTag">Identyfikator reklamy dla danego kraju</param>
		void FetchRewardVideo(string adTag);
		
		/// <summary>
		/// Informuje czy reklama zostala zaladowana
		/// </summary>
		/// <param name="adTag">Identyfikator reklamy dla danego kraju</param>
		bool IsRewardVideoAwailable(string adTag);
		
		/// <summary>
		/// Wyswietla reklame
		/// </summary>
		void ShowRewardVideo(string adTag, Action<RewardVideoStatus> callback);
		
		/// <summary>
		/// Ustala listener przyznania nagrody
		/// </summary>
		/// <param name="listener">Metoda obslugi sygnalu</param>
		void SetListenerRewardVideoOpened(Action<string> listener);
		void SetListenerRewardVideoClicked(Action<string> listener);
		/// <summary>
		/// The close listener gets the ad tag together with the outcome, so a reward can be decided
		/// at close time.
		/// </summary>
		void SetListenerRewardVideoClosed(Action<string, RewardVideoStatus> listener);
		void SetListenerRewardVideoLoaded(Action<string> listener);
		/// <summary>
		/// As with interstitials, a load failure passes the ad tag plus a second string.
		/// </summary>
		void SetListenerRewardVideoLoadFailed(Action<string, string> listener);
		}
}
