/*
 * Drives the dress-up screen: it keeps a coin label in step with PlayerPrefsKey's coin change
 * event while enabled, opens and closes a no-coin panel, and grants 20 coins for a finished
 * rewarded video. Going home loads GameScene, possibly after an ad. Every button plays a click
 * sound through one shared AudioSource.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class UIDress : MonoBehaviour
{
	public UILabel CoinLabel;
	public GameObject Panel_NoCoin;
	public GameObject Panel_Select;

	public AudioSource AudioSet;
	public AudioClip ClickClip, BuyClip;

	void Start()
	{
		CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
	}

	void OnEnable()
	{
		PlayerPrefsKey.OnCoinChange += CoinChange;
	}

	void OnDisable()
	{
		PlayerPrefsKey.OnCoinChange -= CoinChange;
	}

	void CoinChange()
	{
		CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
	}

	public void ClickBackToHome()
	{
		PlaySound(ClickClip);
		// Integer Random.Range excludes the upper bound, so num is 0 or 1: 0 prefers an
		// interstitial and then a video, while 1 tries the video first. Either way the scene loads
		// when the ad ends, or at once if no ad is ready.
		int num = Random.Range(0, 2);
		if (num == 0)
		{
			if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady)
			{
				// Subscribed just before showing; AdsHomeCall removes itself, so a later
				// interstitial close does not trigger this handler again.
				MobileAdsManager.Instance.InterstitialClosed += AdsHomeCall;
				MobileAdsManager.Instance.ShowInterstitial();
			}
			else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsVideoAdReady)
			{
				// The result is ignored, so skipped or failed videos still go home.
				Advertisement.Show("video", new ShowOptions
				{
					resultCallback = delegate(ShowResult result)
					{
						BackToHome();
					}
				});
			}
			else
			{
				BackToHome();
			}
		}
		else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsVideoAdReady)
		{
			Advertisement.Show("video", new ShowOptions
			{
				resultCallback = delegate(ShowResult result)
				{
					BackToHome();
				}
			});
		}
		else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady)
		{
			MobileAdsManager.Instance.InterstitialClosed += AdsHomeCall;
			MobileAdsManager.Instance.ShowInterstitial();
		}
		else
		{
			BackToHome();
		}
	}

	public void ClickAddCoin()
	{
		PlaySound(ClickClip);
		Panel_NoCoin.SetActive(true);
	}

	public void WatchAds()
	{
		PlaySound(ClickClip);
		// If no rewarded video is ready, the click only plays the sound.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			Advertisement.Show("rewardedVideo", new ShowOptions
			{
				resultCallback = HandleRewardedResult
			});
		}
	}

	public void CloseAddCoin()
	{
		PlaySound(ClickClip);
		Panel_NoCoin.SetActive(false);
	}

	void AdsHomeCall()
	{
		MobileAdsManager.Instance.InterstitialClosed -= AdsHomeCall;
		BackToHome();
	}

	void BackToHome()
	{
		SceneManager.LoadScene("GameScene");
	}
	
	void PlaySound(AudioClip clip)
	{
		// Play restarts the single source, cutting off any clip still playing.
		AudioSet.clip = clip;
		AudioSet.Play();
	}

    void HandleRewardedResult(ShowResult result)
	{
	    // Only a finished view pays out; skipped and failed results give nothing.
	    switch (result)
	    {
	        case ShowResult.Finished:
                PlayerPrefsKey.AddGameCoins(20);
                CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
	            
                break;
	    }
	}
}
