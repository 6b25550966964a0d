/*
 * Manages an unlockable action button and a Christmas hat toggle. A finished rewarded video
 * unlocks the action for good and saves HaveBuyAction in PlayerPrefs; after that the button starts
 * the action directly. For SweetGirl the action loads DanceScene, and for other types it plays
 * animation 6 through UIOutDoor. For Dog and Mouse players, Awake finds the hat and restores its
 * saved ChristmasHat visibility, and the toggle plays the hat tween forward or backward and saves
 * the new state.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using DG.Tweening;
using UnityEngine.SceneManagement ;

/// <summary>
/// UI outdoor others action script.
/// </summary>
public class UIOtherAction : MonoBehaviour
{
	public GameObject Button;
	public GameObject ButtonPoint;
	public GameObject UpgradeLight;
	public UISprite buttonBg;
	public string[] buttonSpriteName;
	//player set
	public PlayerAniController playerSet;
	//Christmas hat
	private bool isShowChristmas;
	public GameObject christmasHat;
	public DOTweenAnimation christmasTween;

    void Awake()
    {

        // Falls back to the first PlayerAniController in the scene; one must exist, because
        // CurrentPlayerType is read right after.
        if(playerSet == null)
            playerSet=FindObjectOfType<PlayerAniController>();
        
        if (playerSet.CurrentPlayerType == PlayerAniController.PlayerType.Dog || playerSet.CurrentPlayerType == PlayerAniController.PlayerType.Mouse)
        {
            //第一次进入需要查找christmasHat
            if (christmasHat == null)
            {
                // Needs an active object named ItemChristmasHat with at least one child, and that
                // first child is taken as the hat.
                christmasHat = GameObject.Find("ItemChristmasHat").transform.GetChild(0).gameObject;
            }

            if (christmasTween == null && christmasHat != null)
            {
                christmasTween = christmasHat.GetComponent<DOTweenAnimation>();
            }

            //从全局数据中读取帽子显示状态
            if (PlayerPrefs.GetInt("ChristmasHat",0) == 1)
            {
                isShowChristmas = true;
                christmasHat.SetActive(true);
            }
            else
            {
                isShowChristmas = false;
                christmasHat.SetActive(false);
            }
        }
    }

	void OnEnable ()
	{
		// Without an assigned Button, the whole refresh is skipped, including the UpgradeLight
		// reset.
		if (Button == null)
		{
			return;
		}
		// While locked, the button shows only if a rewarded video can be offered, with the point
		// marker and the first sprite. Once unlocked, it always shows with the second sprite and
		// no marker.
		if (PlayerPrefs.GetInt("HaveBuyAction", 0) == 0)
		{
			if (Advertisement.IsReady("rewardedVideo"))
			{
				ButtonPoint.SetActive(true);
				Button.SetActive(true);
			}
			else
			{
				Button.SetActive(false);
			}
			if (buttonBg != null)
			{
				buttonBg.spriteName = buttonSpriteName[0];
			}
		}
		else
		{
			if (buttonBg != null)
			{
				buttonBg.spriteName = buttonSpriteName[1];
			}
			ButtonPoint.SetActive(false);
			Button.SetActive(true);
		}
		// Each enable starts with the upgrade glow off.
		if (UpgradeLight.activeSelf)
		{
			UpgradeLight.SetActive(false);
		}
	}

	public void ClickButton()
	{
		if (PlayerPrefs.GetInt("HaveBuyAction", 0) != 0)
		{
			StartAction();
		}
		else
		{
			if (Advertisement.IsReady("rewardedVideo"))
			{
				Advertisement.Show ("rewardedVideo", new ShowOptions
				                    {
					resultCallback = delegate(ShowResult result) {
						// Only a finished view unlocks the action; the glow then stays on for 3
						// seconds until HideLight runs.
						if (result == ShowResult.Finished) {
							PlayerPrefs.SetInt ("HaveBuyAction", 1);
							StartAction ();
							ButtonPoint.SetActive (false);
							UpgradeLight.SetActive (true);
							Invoke ("HideLight", 3f);
						}
					}
				});
			}
		}
	}

	public void StartAction()
	{
		if(playerSet.CurrentPlayerType == PlayerAniController.PlayerType.SweetGirl){
			MobileAdsManager.Instance.HideBannerAds();
			SceneManager.LoadScene("DanceScene");
		}else{
			UIOutDoor.instance.ClickPlayerAni("6");
		}
	}

	void HideLight()
	{
		UpgradeLight.SetActive(false);
	}

	/// <summary>
	/// Flips and saves the hat state. christmasHat and christmasTween must be set, and Awake sets
	/// them only for Dog and Mouse players.
	/// </summary>
	public void ChristmasButtonClick(){

		if (!isShowChristmas) {
			PlayerPrefs.SetInt("ChristmasHat",1);
			isShowChristmas = true;
			// Cancels a HideHat still pending from a recent hide, so turning the hat back on
			// during the rewind is not undone when that timer fires.
			CancelInvoke ("HideHat");
			christmasHat.SetActive (true);

			// Restarts the tween and plays it, so the hat animates in from the beginning each
			// time.
			christmasTween.DORestart(false);
			christmasTween.DOPlay();
			UIOutDoor.instance.ClickPlayerAni("7");
		} else {
			PlayerPrefs.SetInt("ChristmasHat",0);
			isShowChristmas = false;

			christmasTween.DOPlayBackwards();
			// The hat is hidden once the backwards tween has played out.
			Invoke ("HideHat", christmasTween.duration);
		}
	}

	void HideHat()
	{
		christmasHat.SetActive(false);
	}
}
