using UnityEngine;
using ChartboostSDK;
using GoogleMobileAds.Api;
using System.Collections.Generic;

public class AdsManager
{
	private static AdsManager INSTANCE;

	public int _Counter;

	/// <summary>
	/// Starts true, so ads show until setShowAds(false) is called.
	/// </summary>
	bool _FlagShowAds = true;

	string _AdMobBannerAdUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
	string _AdMobInterstitialAdUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

	RevMob _RevMob;
	/// <summary>
	/// Keyed by platform name; only an Android entry is given.
	/// </summary>
	private static readonly Dictionary<string, string> REVMOB_APP_IDS = new Dictionary<string, string>
	{
		{ "Android", "YOUR_REVMOB_APP_ID" }
	};

	InterstitialAd _AdMobInterstitial;

	/// <summary>
	/// Created on first read and then shared, so every caller works on the same flags and ad
	/// objects.
	/// </summary>
	public static AdsManager Instance {
		get {
			
			if (INSTANCE == null) {
				INSTANCE = new AdsManager ();
			}
			return INSTANCE;
		}
	}

	/// <summary>
	/// Caches a Chartboost interstitial, starts RevMob, requests a banner and preloads an AdMob
	/// interstitial, in that order; the banner is skipped if ads were switched off beforehand.
	/// </summary>
	public void Initialize()
	{
		Debug.Log ("Initializing Ads Manager.........");
		INSTANCE.initChartboost ();
		INSTANCE.initRevMob ();

		INSTANCE.ShowAdMobBanner ();
		INSTANCE.LoadAdMobInterstitial ();
	}

	/// <summary>
	/// Gates only the show calls and the banner request; caching, loading and RevMob startup still
	/// run while it is false.
	/// </summary>
	public void setShowAds(bool showAds)
	{
		_FlagShowAds = showAds;
	}

	void initChartboost()
	{
		CacheChartboostInterstitial ();
	}

	void initAppNext()
	{
	}

	void initRevMob()
	{
		_RevMob = RevMob.Start(REVMOB_APP_IDS);
	}

	void Awake()
	{	
	}

	void OnEnable()
	{
		Debug.Log ("Ads Manager OnEnable Called....................");
	}

	void OnDisable()
	{
		Debug.Log ("Ads Manager OnDisable Called..................");
	}

	void Start() 
	{  
		
	}

	void Update()
	{
	}

	public void ShowRevMobFullScreen()
	{
		// Before initRevMob, or once ads are turned off, this does nothing except log.
		if (_FlagShowAds && _RevMob != null) {
			_RevMob.ShowFullscreen ();
		}
		Debug.Log ("Revmob Full Screen..............");
	}

	public void CacheChartboostInterstitial()
	{
		Chartboost.cacheInterstitial (CBLocation.Default);
	}

	public void ShowChartboostInterstitial()
	{	
		if (!_FlagShowAds) return;
		// Re-caching right after showing keeps an interstitial ready for the next call.
		Chartboost.showInterstitial (CBLocation.Default);
		CacheChartboostInterstitial ();
	}
	
	public void CacheChartboostRewardedVideo()
	{				
	}
	
	public void ShowChartboostRewardedVideo()
	{		
		CacheChartboostRewardedVideo();
	}

	public void CacheChartboostMoreApps()
	{
	}
	
	public void ShowChartboostMoreApps()
	{
		CacheChartboostMoreApps ();
		Debug.Log ("Showing Chartboost More Apps.........");
	}

	public void ShowAppNextPopup()
	{
	}

	public void ShowAdMobBanner()
	{
		if (!_FlagShowAds) return;
		// Each call builds and loads another smart banner anchored at the bottom of the screen.
		BannerView bannerView = new GoogleMobileAds.Api.BannerView(_AdMobBannerAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	public void LoadAdMobInterstitial()
	{
		// Replaces the previous interstitial object, whatever the ads flag says.
		_AdMobInterstitial = new InterstitialAd(_AdMobInterstitialAdUnitId);
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		_AdMobInterstitial.LoadAd(request);
	}

	public void ShowAdMobInterstitial() 
	{
		// Shows only an ad that has finished loading, and only while ads are on; otherwise nothing
		// happens and no new load starts. Needs LoadAdMobInterstitial to have run first, since the
		// field starts null.
		if (_FlagShowAds && _AdMobInterstitial.IsLoaded()) {
			_AdMobInterstitial.Show();
			// An AdMob InterstitialAd shows once, so a fresh one is loaded straight after for the
			// next call.
			LoadAdMobInterstitial ();
		}
	}

	public void RegisterChartboostEvents()
	{
	}

	public void UnRegisterChartboostEvents()
	{
	}
}
