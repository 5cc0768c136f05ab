namespace SelbeRix.Ads {

	// Informacja o zmianie statusu GDPR
	public partial interface IAdClient {
		/// <summary>
		/// Receives whether GDPR is open, as forwarded by the GDPR observer.
		/// </summary>
		void SetGdpr(bool isOpen);
		}
}
