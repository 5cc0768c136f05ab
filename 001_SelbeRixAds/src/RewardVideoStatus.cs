namespace SelbeRix.Ads {

	/// <summary>
	/// Typ informacji zwracanej przez reklame typu reward video.
	/// </summary>
	public enum RewardVideoStatus {
		/// <summary>
		/// Successed is the default value of an unset RewardVideoStatus, so an unset status reads
		/// as success.
		/// </summary>
		Successed,  // Reklama zakończona sukcesem
		Failed,  	// Reklama zakończona niepowonodzeniem
		NotReady,	// Reklama nie była gotowa do wyswietlania
		}
	}
