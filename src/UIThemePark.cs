/*
 * The theme park HUD singleton. A ride trigger registers itself through ShowEnterButton, and
 * ClickEnter charges 10 coins from PlayerPrefsKey before starting that ride, or opens the ads
 * panel when the balance is too low. Watching a rewarded video, or closing the fallback
 * interstitial, adds 20 coins. Pausing and the ads panel both disable InControl touch input, and
 * pausing also freezes Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class UIThemePark : MonoBehaviour {

	public static UIThemePark Instance;


	public GameObject MainPanel;
	
	public GameObject PausePanel;
	
	public GameObject AdsPanel;
	
	public GameObject EnterButton;
	
	public Text CoinText;

	private ThemeEnterControl EnterControl;

	public AudioSource MusicSet;
	
	public AudioSource AudioSet;

	public AudioClip ClickClip;

	public AudioClip CoinClip;


	
	void Awake () {

		// Set in Awake so ride triggers and other scripts can reach it from their own callbacks.
		Instance = this;
	}
	
	void Start () {

		SetCoins();
	}

	public void ShowEnterButton(ThemeEnterControl control) {

		// Only the latest registered ride is kept, so ClickEnter starts whichever control called
		// here last.
		EnterControl = control;

		EnterButton.SetActive(true);

		if(!MainPanel.activeSelf) {

			MainPanel.SetActive(true);     
		}

		// ClickEnter mutes the music for the ride, and ExitCall calls back here to turn it on
		// again.
		if(MusicSet.mute) {

			MusicSet.mute = false;
		}
	}

	public void HideEnterButton () {

		EnterButton.SetActive(false);
	}

	public void ClickEnter () {

		PlayClickAudio();

		// For example, 15 coins pays 10 and leaves 5, while 9 coins opens the ads panel instead.
		if(PlayerPrefsKey.GetGameCoins() >= 10) {
			
			PlayerPrefsKey.AddGameCoins(-10);
			
			SetCoins();
		
			EnterControl.Enter();
			
			EnterButton.SetActive(false);
			
			MainPanel.SetActive(false);

			MusicSet.mute = true;
		}
		else {

			ShowAdsPanel();
		}
	}
	
	public void PauseGame () {
		
		PlayClickAudio();
		
		PausePanel.SetActive(true);
		
		InControl.TouchManager.Instance.controlsEnabled = false;

		// A zero time scale also stalls Invoke timers, such as a ride's delayed exit, until
		// ResumeGame.
		Time.timeScale = 0;
	}
	
	public void ExitThemePark() {

		PlayClickAudio();
		
		// Restored before leaving so the next scene does not start frozen when the exit comes from
		// the pause panel.
		Time.timeScale = 1;
		
		if(MobileAdsManager.Instance) {
			
			MobileAdsManager.Instance.ShowInterstitialAds("GameScene");
		}
		else {
		
			SceneManager.LoadScene("GameScene");
		}
	}
	
	public void ResumeGame() {
		
		PlayClickAudio();
		
		PausePanel.SetActive(false);
		
		InControl.TouchManager.Instance.controlsEnabled = true;

		Time.timeScale = 1;
	}
	
	public void ShowAdsPanel () {

		AdsPanel.SetActive(true);

		InControl.TouchManager.Instance.controlsEnabled = false;
	}

	public void WatchAds() {
		
		PlayClickAudio();

		string zoneId = "rewardedVideo";

		var options = new ShowOptions();
		
		options.resultCallback = (ShowResult result) => {
			
			// Coins are granted only for a finished video; skipped or failed views give nothing.
			if(result == ShowResult.Finished) {

				PlayerPrefsKey.AddGameCoins(20);

				SetCoins();
			}
		};

		if(Advertisement.IsReady(zoneId)) {

			Advertisement.Show(zoneId, options);
		}
		else if(MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady) {
			
			MobileAdsManager.Instance.InterstitialClosed += AdsFinishedCall;
			
			MobileAdsManager.Instance.ShowInterstitial();
		}
	}

	void AdsFinishedCall () {

		MobileAdsManager.Instance.InterstitialClosed -= AdsFinishedCall;

		PlayerPrefsKey.AddGameCoins(20);
		
		SetCoins();
	}
	
	public void CancelAds () {
		
		PlayClickAudio();
		
		AdsPanel.SetActive(false);
		
		InControl.TouchManager.Instance.controlsEnabled = true;
	}

	public void AddCoins (int coinNumber) {
		
		PlayAudio(CoinClip);
		
		PlayerPrefsKey.AddGameCoins(coinNumber);
		
		SetCoins();
	}
	
	public void SetCoins() {
		
		CoinText.text = PlayerPrefsKey.GetGameCoins().ToString();
	}

	
	public void PlayClickAudio () {
		
		AudioSet.PlayOneShot(ClickClip);
	}
	
	public void PlayAudio (AudioClip clip) {
		
		AudioSet.PlayOneShot(clip);
	}
}
