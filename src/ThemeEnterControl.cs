/*
 * A ride trigger: when a Player-tagged collider enters while no ride is running, UIThemePark shows
 * its enter button bound to this control, and the player's PlayerMove is kept. Enter swaps the
 * main camera for PlayCamera, starts the sounds and animation, and hides the player. Exit plays
 * the button press, then after one second DelayExit may show an ad before ExitCall restores
 * everything. EnterCall hears true on entry and false on exit.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ThemeEnterControl : MonoBehaviour {


	public bool IsAutoExit;


	public bool IsHideControl = true;

	[HideInInspector]
	public bool IsPlay;


	public Animation AniSet;

	public Animator ButtonAni;

	public GameObject Sounds;

	public GameObject PlayCamera;

	private Camera MainCamera;

	private PlayerMove MoveSet;

	public System.Action<bool> EnterCall;

	void OnTriggerEnter (Collider other) {

		if(other.CompareTag("Player") && !IsPlay) {

			UIThemePark.Instance.ShowEnterButton(this);

			MoveSet = other.GetComponent<PlayerMove>();
		}
	}
	void OnTriggerExit (Collider other) {
		
		if(other.CompareTag("Player")) {

			UIThemePark.Instance.HideEnterButton();
		}
	}

	public void Enter() {

		IsPlay = true;

		Sounds.SetActive(true);

		PlayCamera.SetActive(true);

		if(AniSet) {

			AniSet[AniSet.clip.name].normalizedTime = 0;

			AniSet.Play();
		}

		// Cached because ExitCall must reactivate this camera, and a deactivated camera is no
		// longer returned by Camera.main.
		MainCamera = Camera.main;

		MainCamera.gameObject.SetActive(false);

		MoveSet.Hide(IsHideControl);	


		if(IsAutoExit) {

			// The auto exit fires once the clip's length has passed, and Exit then adds its own
			// one-second delay.
			float WaitTime = AniSet[AniSet.clip.name].length;

			Invoke("Exit", WaitTime);
		}
		if(EnterCall != null) {

			EnterCall(true);
		}
	}

	public void Exit() {

		// An exit pressed before the auto exit's time drops that pending call, so it cannot end a
		// later ride.
		CancelInvoke("Exit");

		if(ButtonAni) {

			ButtonAni.SetTrigger("Press");
		}

		UIThemePark.Instance.PlayClickAudio();

		Invoke("DelayExit", 1);
	}

	void DelayExit () {

			
		// The integer Range excludes its maximum, so it returns 0, 1 or 2, and an ad is tried one
		// time in three.
		int RandomIndex = Random.Range(0, 3);

		if(RandomIndex == 1 && MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady) {
		
			
			MobileAdsManager.Instance.InterstitialClosed += AdsCall;

			MobileAdsManager.Instance.ShowInterstitial();
		}

		else if(RandomIndex == 1 && Advertisement.IsReady("video")) {

			var options = new ShowOptions();
			
			options.resultCallback = (ShowResult result) => {
				
				ExitCall();
				
			};

			Advertisement.Show("video", options);

		}

		else {

			ExitCall();
		}
	}

	/// <summary>
	/// Unsubscribes before finishing, so a later interstitial close does not run this ride's exit
	/// again.
	/// </summary>
	void AdsCall () {

		MobileAdsManager.Instance.InterstitialClosed -= AdsCall;

		ExitCall();
	}

	void ExitCall () {

		// Ignores calls when no ride is running, so a repeated exit restores the scene only once.
		if(!IsPlay) {

			return;
		}

		IsPlay = false;
		
		Sounds.SetActive(false);
		
		PlayCamera.SetActive(false);
		
		if(AniSet) {
			
			AniSet[AniSet.clip.name].normalizedTime = 0;
			
			AniSet.Play();
		}
		
		MainCamera.gameObject.SetActive(true);
		
		MoveSet.Show();

		UIThemePark.Instance.ShowEnterButton(this);
		
		if(EnterCall != null) {
			
			EnterCall(false);
		}
	}

}
