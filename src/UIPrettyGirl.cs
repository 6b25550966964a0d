/*
 * Menu screen that toggles the dance button group and opens the two dance scenes, going through an
 * interstitial when the ads manager exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIPrettyGirl : MonoBehaviour {

    public GameObject danceButtonGroup;

	private void Start () {
        // When the stored day of year differs from today's, DanceState_4 and DanceState_5 are
        // reset to 0. The default of 0 never matches DayOfYear, which starts at 1, so a first run
        // always resets them.
        if(PlayerPrefs.GetInt("DanceUnLockDay", 0) != System.DateTime.Now.DayOfYear)
        {
            PlayerPrefs.SetInt("DanceState_" + 4, 0);
            PlayerPrefs.SetInt("DanceState_" + 5, 0);
        }
	}

	public void ShowButtonGroup()
    {
        danceButtonGroup.SetActive(true);
    }

    public void HideButtonGroup()
    {
        danceButtonGroup.SetActive(false);
    }

    public void GotoDanceActionScene()
    {
        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.HideBannerAds();
            MobileAdsManager.Instance.ShowInterstitialAds("DanceAction");
        }
        else
        {
            SceneManager.LoadScene("DanceAction");
        }
    }

    public void GotoDanceScene()
    {
        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.ShowInterstitialAds("DanceScene");
        }
        else
        {
            SceneManager.LoadScene("DanceScene");
        }
    }
}
