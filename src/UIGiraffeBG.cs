/*
 * Manages a panel for choosing between two backgrounds, with the choice stored as the PlayerPrefs
 * int GiraffeBG. Show hides the banner ad, stops the player and opens the panel. SelectMap saves
 * the choice and updates the buttons, but the map itself changes only when the panel closes.
 * HidePanel applies the map and shows the banner again. With a one-in-three chance it first shows
 * an interstitial or video ad before Hide returns the player to Idle.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UIGiraffeBG : MonoBehaviour {

	public GameObject PanelBG;
	public GameObject[] SelectButton;
	public GameObject[] Maps;
	public Animator[] AniSet;
	public PlayerAniController PlayerSet;
	// Use this for initialization
	void Start () {
		SetMapState ();
	}

	public void Show()
	{
		if (MobileAdsManager.Instance)
			MobileAdsManager.Instance.HideBannerAds ();
		PlayerSet.isMove = true;
		PlayerSet.repeatSet.currentState = RepeatStateMachine.AnimalsStates.Stop;
		PanelBG.SetActive (true);
		SetButtonState ();
	}

	public void SelectMap(int type)
	{
		PlayerPrefs.SetInt ("GiraffeBG", type);
		SetButtonState ();
	}

	void SetButtonState()
	{
		int type = PlayerPrefs.GetInt ("GiraffeBG", 0);
		// Any nonzero stored value counts as the second background.
		if (type == 0) {
			SelectButton [0].SetActive (false);
			SelectButton [1].SetActive (true);
			AniSet [0].SetTrigger ("Play");
		} else {
			SelectButton [0].SetActive (true);
			SelectButton [1].SetActive (false);
			AniSet [1].SetTrigger ("Play");
		}
	}

	void SetMapState()
	{
		int type = PlayerPrefs.GetInt ("GiraffeBG", 0);
		if (type == 0) {
			// The activeSelf checks call SetActive only when the state actually changes.
			if (!Maps [0].activeSelf) Maps [0].SetActive (true);
			if (Maps [1].activeSelf) Maps [1].SetActive (false);
		} else {
			if (Maps [0].activeSelf) Maps [0].SetActive (false);
			if (!Maps [1].activeSelf) Maps [1].SetActive (true);
		}
	}

	public void HidePanel()
	{
		if (MobileAdsManager.Instance)
			MobileAdsManager.Instance.ShowBannerAds (TextAnchor.LowerCenter);
		SetMapState ();
		// The integer Range excludes its upper bound, so rate is 0, 1 or 2, and an ad is tried one
		// time in three.
		int rate = Random.Range (0, 3);
		if (rate == 0 && MobileAdsManager.Instance) {
			if (MobileAdsManager.Instance.IsInterstitialReady) {
				// AdsCall unsubscribes itself, so Hide runs once for each interstitial shown.
				MobileAdsManager.Instance.InterstitialClosed += AdsCall;
				MobileAdsManager.Instance.ShowInterstitial ();
			} else if (MobileAdsManager.Instance.IsVideoAdReady) {
				var options = new ShowOptions();
				// The result is ignored, so a finished, skipped or failed video all close the
				// panel.
				options.resultCallback = result => { Hide(); };
				Advertisement.Show("video", options);
			} else {
				Hide ();
			}
		} else {
			Hide ();
		}
	}

	void AdsCall()
	{
		MobileAdsManager.Instance.InterstitialClosed -= AdsCall;
		Hide ();
	}

	void Hide()
	{
		PanelBG.SetActive (false);
		PlayerSet.repeatSet.currentState = RepeatStateMachine.AnimalsStates.Idle;
		PlayerSet.isMove = false;
	}
}
