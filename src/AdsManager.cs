using UnityEngine;
using GoogleMobileAds.Api;
using System;	//(For event arg etc...)

/// <summary>
/// Ad lifecycle for banner, interstitial and rewarded video, plus the death-count rule that
/// alternates an interstitial with a revive offer.
/// </summary>
public class AdsManager : BaseGameManager<AdsManager>
{
	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;
	private int nbFail;
	private bool isVideoReady;
	private Action<bool> videoCallback;

	public static AdsManager instance;

	/// <summary>
	/// Only the first instance claims the static field; later instances leave it pointing at the
	/// first and are not destroyed here.
	/// </summary>
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			return;
		}
	}

	private void Start()
	{
		string appId = "YOUR_ADMOB_APP_ID";

		// Pauses the app on iOS while a full-screen ad is showing.
		MobileAds.SetiOSAppPauseOnBackground(true);

		// Initialize the Google Mobile Ads SDK.
		MobileAds.Initialize(appId);

		// The rewarded video object is a shared SDK singleton, so its handlers are attached once
		// here rather than per request.
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		// Called when an ad request failed to load.
		rewardBasedVideo.OnAdFailedToLoad += HandleOnAdFailedToLoad;

		// Called when the ad is closed.
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

		// Called when an ad request has successfully loaded.
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;

		// Called when the user should be rewarded for interacting with the ad.
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

		RequestBanner();

		RequestInterstitial();
	}

	private AdRequest CreateAdRequest()
	{
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
			.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
			.AddKeyword("game")
			.SetGender(Gender.Male)
			.SetBirthday(new DateTime(1985, 1, 1))
			.TagForChildDirectedTreatment(false)
			.AddExtra("color_bg", "9B30FF")
			.Build();
	}

	public void RequestBanner()
	{
		// The banner is destroyed before a new one is made so only one banner view exists at a
		// time.
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

		// Clean up banner before reusing
		if (bannerView != null)
		{
			bannerView.Destroy();
		}

		// Create a 320x50 banner at the bottom of the screen.
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

		// Register for ad events.
		bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();

		// Load the banner with the request.
		bannerView.LoadAd(request);
	}

	public void DestroyBanner()
	{
		if (bannerView != null)
		{
			bannerView.Destroy();
		}
	}

	/// <summary>
	/// Each call destroys the previous interstitial, so an interstitial that has been shown must be
	/// re-requested before it can show again.
	/// </summary>
	public void RequestInterstitial()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

		// Clean up interstitial ad before creating a new one.
		if (interstitial != null)
		{
			interstitial.Destroy();
		}

		// Create an interstitial.
		interstitial = new InterstitialAd(adUnitId);

		// Register for ad events.
		interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		interstitial.OnAdClosed += HandleInterstitialClosed;

		// Load an interstitial ad.
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}

	public void ShowInterstitial()
	{
		if (interstitial != null && interstitial.IsLoaded())
		{
			interstitial.Show();
		}
		else
		{
			print("Interstitial is not ready yet");
		}
	}

	public void DestroyInterstitial()
	{
		if (interstitial != null)
		{
			interstitial.Destroy();
		}
	}

	public void RequestRewardBasedVideo()
	{
		string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		isVideoReady = false;
		rewardBasedVideo.LoadAd(request, adUnitId);
	}

	public bool IsVideoReady()
	{
		return isVideoReady;
	}

	public void ShowVideo()
	{
		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
		}
		else
		{
			print("Reward based video ad is not ready yet");
		}
	}

	/// <summary>
	/// The callback gets the outcome: true when the video rewards, false when it closes without a
	/// reward.
	/// </summary>
	public void ShowVideo(Action<bool> callback)
	{
		if (rewardBasedVideo.IsLoaded())
		{
			videoCallback = callback;
			rewardBasedVideo.Show();
		}
		else
		{
			print("Reward based video ad is not ready yet");
		}
	}


	#region Interstitial callback handlers
	/// <summary>
	/// Shared by banner, interstitial and rewarded video failures, so the message alone does not
	/// say which ad failed.
	/// </summary>
	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoLoaded event received: ");
		isVideoReady = true;
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoClosed event received ");
		EndVideo(false);
		// Looks up the persistent game manager by object name; renaming that object breaks this
		// lookup.
		SIREN_gameManager_V1 gameManager = GameObject.Find("gameManagerDDOL").GetComponent<SIREN_gameManager_V1>();
		gameManager.ActivateTapGameObject(true, false);
	}

	public void HandleRewardBasedVideoRewarded(object sender, EventArgs args)
	{
		print("Revive HandleRewardBasedVideoRewarded event received ");
		SIREN_gameManager_V1 gameManager = GameObject.Find("gameManagerDDOL").GetComponent<SIREN_gameManager_V1>();
		// The second argument is true only on a granted reward, which distinguishes a revive from
		// a plain close.
		gameManager.ActivateTapGameObject(true, true);
		BaseSceneManager<UI>.Instance.ReviveSuccessful(true);
		EndVideo(true);
	}

	// Hands the outcome to the ShowVideo(callback) caller once: the rewarded event comes before the closed one.
	private void EndVideo(bool rewarded)
	{
		Action<bool> callback = videoCallback;
		videoCallback = null;
		if (callback != null)
		{
			callback(rewarded);
		}
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("HandleIntenticialClosed event received ");
	}
	#endregion

	/// <summary>
	/// Odd deaths (1st, 3rd, ...) show an interstitial and preload the video; even deaths offer the
	/// revive and preload the next interstitial. So the video is always requested one death before
	/// the revive needs it.
	/// </summary>
	public void Death()
	{
		nbFail++;
		print("nbFail = " + nbFail);
		if (nbFail % 2 == 1)
		{
			print("ShowInterstitial");
			ShowInterstitial();
			RequestRewardBasedVideo();
		}
		else
		{
			print("ShowRevive");
			BaseSceneManager<UI>.Instance.ShowRevive();
			RequestInterstitial();
		}

		SIREN_gameManager_V1 gameManager = GameObject.Find("gameManagerDDOL").GetComponent<SIREN_gameManager_V1>();
		gameManager.ActivateTapGameObject(true, false);
	}
}
