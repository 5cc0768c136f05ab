namespace SelbeRix.Ads {

	/// <summary>
	/// Typ informacji zwracanej przez reklame typu interstiatial.
	/// </summary>
	public enum InterstitialStatus {
		/// <summary>
		/// Close is the default value of an unset InterstitialStatus.
		/// </summary>
		Close,  	// Reklama zakończona
		Failed,  	// Reklama zakończona niepowonodzeniem
		NotReady,	// Reklama nie była gotowa do wyswietlania
		}
	}
