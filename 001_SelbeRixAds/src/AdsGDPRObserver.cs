/*
 * Passes the app's current GDPR-open flag to the ad service whenever the GDPR state changes.
 */
namespace SelbeRix.Ads {
	using App;
	
	public class AdsGDPRObserver : SelbeRix.Common.IGDPRObserver {

		public void OnStateChanged() {
			AdsService.GDPR(AppService.IsGdprOpen());	
		}

	}
}
