namespace SelbeRix.Ads {
	/// <summary>
	/// Interfejs dla delegatu reklam 
	/// </summary>
	public interface IAdDelegate {

		/// <summary>
		/// Ad tags for interstitials supplied by the delegate.
		/// </summary>
		string[] InterstitialTags {
			get;
			}

		string[] RewardVideoTags {
			get;
			}
		}
	}
