namespace SelbeRix.Ads {

	/// <summary>
	/// Pozycja baneru
	/// </summary>
	public enum BannerPosition {
		/// <summary>
		/// Bottom is the first member, so it is the default value of an unset BannerPosition.
		/// </summary>
		Bottom,         // Dol ekranu
		Top,            // Gora ekranu
		}
	}
