/*
 * Runs a dressing room for two parrots: tapping a parrot model moves the camera to it and opens a
 * panel of dress buttons, and each button either applies a dress the player owns or buys it with
 * coins. Dress choices and purchases are stored in PlayerPrefs, keyed by each
 * PlayerMaterials.PlayerName (current dress SaveName) and by "HaveBuy" plus a dress SaveName
 * (owned flag). PlayerType and CurrentIndex are shared state: GetIndex must run after PlayerType
 * is set and before SetPlayerDress, which reads both. Leaving the scene may first show an
 * interstitial or video ad, and every route ends by loading GameScene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Advertisements;

/// <summary>
/// One dress entry; Price 0 means it is owned from the start, and SaveName is both the value stored
/// under a parrot's key and the suffix of its "HaveBuy" flag.
/// </summary>
[System.Serializable]
public class DressMaterials{
	public int Price;
	public string MaterialName;
	public string SaveName;
	public Material Body;
	public Material Tail;
	public Material Wings;
}

/// <summary>
/// Renderers of one parrot; PlayerName is the PlayerPrefs key that holds its current dress
/// SaveName, and DefaultSkinName is used when that key is unset.
/// </summary>
[System.Serializable]
public class PlayerMaterials{
	public string PlayerName;
	public string DefaultSkinName;
	public SkinnedMeshRenderer Body;
	public SkinnedMeshRenderer Tail;
	public SkinnedMeshRenderer Wings;
}

public class DressControl : MonoBehaviour {

	public List<DressMaterials> DressSet;
	public List<PlayerMaterials> Players;

	public Transform CurrentCamera;
	public Transform CameraDefaultPos;
	public Transform Camerapos1;
	public Transform Camerapos2;

	/// <summary>
	/// Index into DressSet of the dress shown on the selected parrot; set by GetIndex and by
	/// ClickButton.
	/// </summary>
	private int CurrentIndex;

	public GameObject Panel_Select;
	public GameObject Panel_NoCoin;
	public GameObject BackButton;

	/// <summary>
	/// Index into Players of the selected parrot, or -1 when none is selected; -1 lets the first
	/// tap on either parrot pass the same-parrot check in SelectPlayer.
	/// </summary>
	private int PlayerType=-1;

	public GameObject GuideLabel;
	public GameObject GuideTouch;

	/// <summary>
	/// Per-dress indicators matched to DressSet by position; BuyState must not be longer than
	/// DressSet, because InitDressState indexes both with the same i.
	/// </summary>
	public List<GameObject> SelectState;
	public List<GameObject> BuyState;

	public UILabel CoinLabel;
	public UILabel DressNameLabel;

	public AudioSource AudioSet;
	public AudioClip ClickClip;
	public AudioClip BuyClip;

	private bool HaveTouch;
	// Use this for initialization
	void Start () {
		CoinLabel.text=PlayerPrefsKey.GetGameCoins().ToString();
		HaveTouch = false;
		if (GuideTouch.activeSelf) {
			GuideTouch.SetActive (false);
		}

		// The hint hand appears after two seconds only if no parrot has been tapped by then.
		Invoke ("DelayShowHand", 2f);

		InitPlayerDress ();

		gmTerminator.gm.gmst_findChangeText2(GameObject.Find("UI Root"), "Panel_GetCoin/Texture/ButtonOk/Label","获取",0);
		gmTerminator.gm.gmst_findChangeText2(GameObject.Find("UI Root"), "Panel_GetCoin/Texture/Label","免费金币",0);
		gmTerminator.gm.gmst_findChangeText2(GameObject.Find("UI Root"), "Panel_GetCoin/Texture/Label (1)","看广告获取20金币",0);
		gmTerminator.gm.gmst_findChangeText2(GameObject.Find("UI Root"), "Panel_Main/LabelGuide","点击一只鹦鹉，选择想要装扮的那一只",0);
	}

	/// <summary>
	/// Applies the saved dress to both parrots by running GetIndex and then SetPlayerDress for
	/// index 0 and index 1, then clears the selection back to -1.
	/// </summary>
	void InitPlayerDress()
	{
		PlayerType =0;
		GetIndex ();
		SetPlayerDress ();

		PlayerType =1;
		GetIndex ();
		SetPlayerDress ();

		PlayerType =-1;
	}

	void DelayShowHand()
	{
		if (!GuideTouch.activeSelf && !HaveTouch) {
			GuideTouch.SetActive (true);
		}
	}
	
	// Update is called once per frame
	void Update () {

		gmTerminator.gm.gmst_keydown (delegate() {
			gmTerminator.gm.gmst_showNowSencen();
			gmTerminator.gm.gmst_getGameObjectScript(gameObject);
		});

		RaycastHit hit;
		// Only hits on the Default layer within 800 units count, and the parrot is identified by
		// its collider name.
		if (Input.GetMouseButtonDown(0) &&
			Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 800f, 1 << LayerMask.NameToLayer("Default")))
		{
			if (GuideLabel.activeSelf) {
				GuideLabel.SetActive (false);
			}

			HaveTouch = true;
			if (GuideTouch.activeSelf) {
				GuideTouch.SetActive (false);
			}
			
			if(hit.collider.name.CompareTo ("ParrotOne")==0)
			{
				PlaySound (ClickClip);
				CurrentCamera.DOMove (Camerapos1.position, 0.5f).SetAutoKill (true);
				SelectPlayer (0);
			}
			else if(hit.collider.name.CompareTo("ParrotTwo")==0)
			{
				PlaySound (ClickClip);
				CurrentCamera.DOMove (Camerapos2.position, 0.5f).SetAutoKill (true);
				SelectPlayer (1);
			}
		}
	}

	void SelectPlayer (int type)
	{
		//设置下方的选择按钮面板
		if (!Panel_Select.activeSelf) {
			Panel_Select.SetActive (true);
			BackButton.SetActive (true);
		}
		// Tapping the parrot that is already selected only reopens the panel and does not reload
		// its dress state.
		if (PlayerType == type) {
			return;
		}
		//初始化装扮状态按钮
		PlayerType = type;
		GetIndex ();
		SetPlayerDress ();
		InitDressState ();
	}

	void InitDressState()
	{
		// Only the button at CurrentIndex shows its selected mark.
		for (int i = 0; i < SelectState.Count; i++) {
			if (CurrentIndex == i) {
				SelectState [i].SetActive (true);
			} else if (SelectState [i].activeSelf)
				SelectState [i].SetActive (false);
		}
		for (int i = 0; i < BuyState.Count; i++) {
			// A lock is shown only for a dress that has a price and whose HaveBuy flag is not 1.
			if (DressSet[i].Price == 0 || PlayerPrefs.GetInt ("HaveBuy" + DressSet[i].SaveName, 0) == 1) {
				if (BuyState [i].activeSelf) {
					BuyState [i].SetActive (false);
				}
			} else if(!BuyState [i].activeSelf)
				BuyState [i].SetActive (true);
		}
	}

	/// <summary>
	/// Requires PlayerType to be 0 or 1; the default SetData false only previews the dress, while
	/// true also stores its SaveName under the parrot's PlayerName key.
	/// </summary>
	void SetPlayerDress(bool SetData=false)
	{
		Players [PlayerType].Body.material = DressSet [CurrentIndex].Body;
		Players [PlayerType].Wings.material = DressSet [CurrentIndex].Wings;
		Players [PlayerType].Tail.material = DressSet [CurrentIndex].Tail;

		DressNameLabel.text = DressSet [CurrentIndex].MaterialName;
		//保存数据
		if (SetData) {
			PlayerPrefs.SetString (Players[PlayerType].PlayerName, DressSet [CurrentIndex].SaveName);
		}
	}

	int GetIndex()
	{
		// Example: with nothing saved for this parrot, SaveName is its DefaultSkinName and the
		// loop picks the first DressSet entry with that SaveName; if no entry matches,
		// CurrentIndex keeps its previous value.
		string SaveName = PlayerPrefs.GetString (Players [PlayerType].PlayerName, Players[PlayerType].DefaultSkinName);

		for (int i=0;i<DressSet.Count;i++) {
			if (DressSet [i].SaveName.CompareTo (SaveName) == 0) {
				CurrentIndex = i;
				return i;
			}
		}
		return CurrentIndex;
	}

	public void ClickButton(string index)
	{
		// The button passes its index as text; int.Parse throws on anything that is not a whole
		// number.
		int saveIndex = int.Parse (index);

		if (HaveBuy (saveIndex)) {
			CurrentIndex = saveIndex;
			SetPlayerDress (true);
			InitDressState ();
			PlaySound (ClickClip);
		} else
		{
			int price = DressSet [saveIndex].Price;

			// Example: a price of 50 with 60 coins deducts 50, leaving 10, marks the dress as
			// bought and applies it; with 40 coins the no-coin panel opens instead.
			if (price <= PlayerPrefsKey.GetGameCoins ()) {
				PlaySound (BuyClip);
				//扣除金币
				PlayerPrefsKey.AddGameCoins (-price);
				//进行保存
				PlayerPrefs.SetInt ("HaveBuy" + DressSet [saveIndex].SaveName, 1);
				//刷新金币
				CoinLabel.text = PlayerPrefsKey.GetGameCoins ().ToString ();
				CurrentIndex = saveIndex;
				SetPlayerDress (true);
				InitDressState ();
			} else {
				PlaySound(ClickClip);
				//弹出添加金币的界面
				Panel_NoCoin.SetActive(true);
			}
		}
	}

	bool HaveBuy(int saveIndex)
	{
		string SaveName = DressSet [saveIndex].SaveName;
		int price = DressSet [saveIndex].Price;
		// A dress counts as owned if it is free or its HaveBuy flag holds any nonzero value.
		if (PlayerPrefs.GetInt ("HaveBuy" + SaveName, 0) != 0 || price == 0) {
			return true;
		} else {
			return false;
		}
	}

	public void ClickHideSelect()
	{

		gmTerminator.gm.gmst_sendMsgToAndroid ("u3dToJava_msg", "100");
		PlaySound (ClickClip);

		// PlayerType is left unchanged, so tapping the same parrot again reopens the panel without
		// reloading its dress.
		Panel_Select.SetActive (false);
		BackButton.SetActive (false);

		CurrentCamera.DOMove (CameraDefaultPos.position, 0.5f).SetAutoKill (true);
	}

	public void ClickBackToHome()
	{
		PlaySound (ClickClip);
		// The integer Random.Range excludes 2, so each branch runs half the time; the first branch
		// prefers an interstitial and the second a video, and both fall back to the other ad and
		// then to loading directly.
		if (Random.Range (0, 2) == 0) {
			if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady)
			{
				// Scene loading waits until the interstitial closes.
				MobileAdsManager.Instance.InterstitialClosed += AdsHomeCall;
				MobileAdsManager.Instance.ShowInterstitial ();
			}
			else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsVideoAdReady) {
				Advertisement.Show ("video", new ShowOptions { resultCallback = VideoHomeCall });
			} else {
				BackToHome ();
			}
		}
		else
		{
			if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsVideoAdReady) {
				Advertisement.Show ("video", new ShowOptions { resultCallback = VideoHomeCall });
			}
			else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady)
			{
				MobileAdsManager.Instance.InterstitialClosed += AdsHomeCall;
				MobileAdsManager.Instance.ShowInterstitial ();
			} else {
				BackToHome ();
			}
		}
	}

	public void ClickAddCoin()
	{
		
		gmTerminator.gm.gmst_sendMsgToAndroid ("u3dToJava_msg", "100");
		PlaySound (ClickClip);
		Panel_NoCoin.SetActive(true);
	}


	public void WatchAds()
	{

		PlaySound (ClickClip);

		gmTerminator.gm.gmst_sendMsgToAndroid ("u3dToJava_msg", "200");
		Debug.Log ("=====物体："+this.gameObject.name);
	}

	public void CloseAddCoin()
	{
		PlaySound (ClickClip);
		Panel_NoCoin.SetActive(false);
	}

	void AdsHomeCall()
	{
		// Unsubscribes first so that the handler does not stay attached to the shared
		// MobileAdsManager instance after this scene is left.
		MobileAdsManager.Instance.InterstitialClosed -= AdsHomeCall;
		BackToHome ();
	}

	void BackToHome()
	{
		SceneManager.LoadScene ("GameScene");
	}

	void PlaySound(AudioClip clip)
	{
		// Assigning the clip and calling Play restarts the source, which cuts off any sound still
		// playing.
		AudioSet.clip = clip;
		AudioSet.Play ();
	}

	public void getWatchadsCons(){
		// Adds 20 coins and refreshes the coin label.
		PlayerPrefsKey.AddGameCoins(20);
		//更新金币
		CoinLabel.text=PlayerPrefsKey.GetGameCoins().ToString();
	}
	/// <summary>
	/// Returns home whatever the ad result is.
	/// </summary>
	void VideoHomeCall(ShowResult result)
	{
		BackToHome ();
	}
}
