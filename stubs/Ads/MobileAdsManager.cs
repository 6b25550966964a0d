// Stand-in for the project's mobile ad manager (banner, interstitial and video ads), not the real
// service: nothing is ready unless a test's own call says so, and no ad is shown.
using UnityEngine;
using UnityEngine.SceneManagement;

public class MobileAdsManager : MonoBehaviour
{
	public delegate void EventHandler();
	public event EventHandler InterstitialClosed;

	public static MobileAdsManager Instance;

	/// <summary>Set only by a test: whether an interstitial or a video ad has loaded.</summary>
	public bool IsInterstitialReady { get; set; }
	public bool IsVideoAdReady { get; set; }
	public bool BannerShown { get; private set; }
	public int InterstitialRequests { get; private set; }
	public int InterstitialsShown { get; private set; }

	void Awake() { Instance = this; DontDestroyOnLoad(gameObject); }

	public void RequestInterstitial() { InterstitialRequests++; }
	public void ShowBannerAds(TextAnchor position) { BannerShown = true; }
	public void HideBannerAds() { BannerShown = false; }
	public void DestroyBanner() { BannerShown = false; }

	/// <summary>Shows a ready interstitial, which then closes at once; nothing happens when none is ready.</summary>
	public void ShowInterstitial()
	{
		if (!IsInterstitialReady) return;
		IsInterstitialReady = false;
		InterstitialsShown++;
		if (InterstitialClosed != null) InterstitialClosed();
	}

	/// <summary>Shows the interstitial if one is ready, then loads the scene, as when the ad closes.</summary>
	public void ShowInterstitialAds(string scene)
	{
		if (IsInterstitialReady) { IsInterstitialReady = false; InterstitialsShown++; }
		SceneManager.LoadScene(scene);
	}

	public void ShowSpecialVideo(string scene)
	{
		IsVideoAdReady = false;
		SceneManager.LoadScene(scene);
	}
}
