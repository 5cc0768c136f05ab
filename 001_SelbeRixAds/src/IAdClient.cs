namespace SelbeRix.Ads {
	/// <summary>
	/// Interfejs dla klienta reklam 
	/// </summary>
	public partial interface IAdClient {

		/// <summary>
		/// IAdClient is partial, so its banner, interstitial, reward video and GDPR members are
		/// declared in separate files and together form one contract.
		/// </summary>
		string AdProvider { get; }
		string AdProviderShort { get; }

		bool SupportTags { get; }

		bool IsLastAdFailed { get; }

		}
}
