/*
 * Runs the eating screen's UI. Pressing a food button spawns that food, or a random one, under the
 * finger and hands it to EatControl as the current food, while click-mode buttons ask EatControl
 * to play an action by number. Two panels switch between drag mode and click mode, and the banner
 * ad is hidden in drag mode. The first visit to drag mode shows a looping guide hand, which the
 * next food press removes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using DG.Tweening;

public class UIEatingScene : MonoBehaviour {

	public GameObject[] FoodButton;
	public GameObject RandomButton;
	public GameObject[] Foods;
	public GameObject[] RandomFoods;
	public EatControl EatSet;

	[Header ("variable")]
	private Vector3 MovePos;

	public Transform GuideHand;
	public Transform StartPos;
	public Transform EndPos;

	public GameObject DragEatPanel;
	public GameObject ClickEatPanel;

	public AudioSource AudioSet;
	public AudioClip ClickSound;

	// Use this for initialization
	void Start () {
		for (int i=0;i<FoodButton.Length;i++) {
			// onPress fires on both press and release, and the handlers act only on press.
			UIEventListener.Get (FoodButton [i]).onPress = ButtonPress;
		}
		UIEventListener.Get (RandomButton).onPress = RandomButtonPress;
	}
	
	void ButtonPress (GameObject Button, bool state) {
		if (state == true) {
			PlaySound (ClickSound);

			HideGuide ();

			Debug.Log ("Press === ");
			// FoodButton and Foods are matched by position, so both arrays need the same order.
			int index = System.Array.IndexOf (FoodButton, Button);
			// The z of the screen point for world (0,0,-6.5) is its depth from the camera, so the
			// food spawns under the pointer at that depth.
			Vector3 ScreenPlanePos = Camera.main.WorldToScreenPoint (new Vector3 (0, 0, -6.5f));
			MovePos.Set (Input.mousePosition.x, Input.mousePosition.y, ScreenPlanePos.z);
			Vector3 ObjectPos = Camera.main.ScreenToWorldPoint (MovePos);

			GameObject FoodObject = Instantiate (Foods[index], ObjectPos , Quaternion.identity);

			EatSet.CurrentFood = FoodObject.transform;
		}
	}

	void RandomButtonPress(GameObject Button, bool state)
	{
		if (state == true) {
			PlaySound (ClickSound);

			HideGuide ();

			Debug.Log ("Random Press === ");
			// The integer overload excludes the upper bound, so any element of RandomFoods can be
			// chosen.
			int RandomIndex = Random.Range(0,RandomFoods.Length);
			Vector3 ScreenPlanePos = Camera.main.WorldToScreenPoint (new Vector3 (0, 0, -6.5f));
			MovePos.Set (Input.mousePosition.x, Input.mousePosition.y, ScreenPlanePos.z);
			Vector3 ObjectPos = Camera.main.ScreenToWorldPoint (MovePos);

			GameObject RandomObject = Instantiate (RandomFoods[RandomIndex], ObjectPos , Quaternion.identity);

			EatSet.CurrentFood = RandomObject.transform;
		}
	}

	public void ClickFood(string Id)
	{
		PlaySound (ClickSound);

		// The button passes Id as text, and it is handed to EatSet.PlayAction as a number.
		int index = int.Parse (Id);
		Debug.Log ("Id == "+index);
		EatSet.PlayAction (index);
	}

	public void ShowDragPanel()
	{
		PlaySound (ClickSound);

		DragEatPanel.SetActive (true);
		ClickEatPanel.SetActive (false);

		// The FirstGuideEat flag is set before the guide is shown, so the guide appears only on
		// the first visit.
		if (PlayerPrefs.GetInt ("FirstGuideEat", 0) == 0) {
			PlayerPrefs.SetInt ("FirstGuideEat", 1);
			//添加新手引导
			ShowGuide();
		}

		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.HideBannerAds ();
		}
	}

	public void HideDragPanel()
	{
		PlaySound (ClickSound);

		DragEatPanel.SetActive (false);
		ClickEatPanel.SetActive (true);

		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.ShowBannerAds (TextAnchor.LowerCenter);
		}
	}

	void ShowGuide()
	{
		// Maps EndPos through the main camera to screen space and then through the NGUI camera
		// back to world space, so the hand moves from StartPos to a point over EndPos on the UI
		// layer.
		Vector3 StartScreenPoint=Camera.main.WorldToScreenPoint(EndPos.position);
		StartScreenPoint.z=0;
		Vector3 worldPosition = UICamera.mainCamera.ScreenToWorldPoint(StartScreenPoint);
		GuideHand.position=StartPos.position;
		// SetLoops(-1) repeats the tween until HideGuide kills it.
		GuideHand.DOMove(worldPosition, 1.5f).SetLoops(-1).SetAutoKill(true);
		GuideHand.gameObject.SetActive(true);
	}

	void HideGuide()
	{
		if (GuideHand.gameObject.activeSelf) {
			GuideHand.DOKill ();
			GuideHand.position = StartPos.position;
			GuideHand.gameObject.SetActive (false);
		}
	}

	public void BackToGameScene()
	{
		if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady) {
			// When an interstitial is ready, the scene name goes to ShowInterstitialAds instead of
			// being loaded here.
			MobileAdsManager.Instance.ShowInterstitialAds ("GameScene");
		} else {
			SceneManager.LoadScene ("GameScene");
		}
	}

	void PlaySound(AudioClip clip, bool IsOneShot=true)
	{
		// PlayOneShot lets click sounds overlap, while the other path replaces the clip and
		// restarts the source.
		if (IsOneShot) {
			AudioSet.PlayOneShot (clip);
		} else {
			AudioSet.clip = clip;
			AudioSet.Play ();
		}
	}
}
