// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api, AdMob): prints the banners and
// interstitials it would load and show.
using UnityEngine;

namespace GoogleMobileAds.Api {

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public enum AdPosition { Bottom }

	public class AdRequest {
		public class Builder {
			public AdRequest Build () {
				return new AdRequest ();
			}
		}
	}

	public class BannerView {
		readonly string adUnitId;
		readonly AdPosition position;

		public BannerView (string adUnitId, AdSize size, AdPosition position) {
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd (AdRequest request) {
			Debug.Log ("AdMob: banner " + adUnitId + " loaded at the " + position);
		}
	}

	public class InterstitialAd {
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd (string adUnitId) {
			this.adUnitId = adUnitId;
		}

		/// <summary>
		/// Loads at once and never fails, unlike the SDK, which loads over the network in the
		/// background and can fail.
		/// </summary>
		public void LoadAd (AdRequest request) {
			loaded = true;
			Debug.Log ("AdMob: interstitial " + adUnitId + " loaded");
		}

		public bool IsLoaded () {
			return loaded;
		}

		public void Show () {
			loaded = false;
			Debug.Log ("AdMob: interstitial " + adUnitId + " shown");
		}
	}
}
