namespace SelbeRix.Ads {

	using System;
	
	public partial interface IAdClient {
	
		/// <summary>
		/// Wyswietla banner
		/// </summary>
		/// <param name="adTag">Identyfikator reklamy dla danego kraju</param>
		/// <param name="bannerPosition">Pozycja baneru</param>
		void ShowBanner(string adTag, BannerPosition bannerPosition);

		/// <summary>
		/// Ukrywa banner
		/// </summary>
		/// <param name="adTag">Identyfikator reklamy dla danego kraju</param>
		void HideBanner(string adTag);

		/// <summary>
		/// Zwraca rozmiar baneru
		/// </summary>
		float GetBannerHeightPixel();

		/// <summary>
		/// Ustala listenery baneru
		/// </summary>
		/// <param name="listener">Metoda obslugi sygnalu</param>
		void SetListenerBannerOpened(Action<string> listener);
		/// <summary>
		/// Each listener receives the ad tag that raised the event.
		/// </summary>
		void SetListenerBannerClicked(Action<string> listener);
		void SetListenerBannerHided(Action<string> listener);
		}
	}
