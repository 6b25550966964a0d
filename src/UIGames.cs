/*
 * Controls the mini-game menu. On start it shows a bottom banner and resets the time scale; a game
 * scene is loaded asynchronously behind a loading panel. The exit button and Escape return to
 * GameScene, possibly through a video or interstitial ad. Both entry points do nothing while
 * PlayerPrefsKey.IsMouseOverUGUI is set, and the banner is hidden when this object is destroyed.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class UIGames : MonoBehaviour
{
	public GameObject LoadingPanel;

	void Start()
	{
		if (MobileAdsManager.Instance)
		{
			MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
		}

        // Restores normal speed in case a previous scene left time paused or slowed.
        Time.timeScale = 1f;
	}

	public void ExitGames()
	{
        if (PlayerPrefsKey.IsMouseOverUGUI)
            return;
        
		// num is 0 or 1: 0 tries a video ad before an interstitial and 1 tries the reverse, and
		// both fall back to loading GameScene directly.
		int num = Random.Range(0, 2);
		if (num == 0)
		{
			if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsVideoAdReady)
			{
				Advertisement.Show("video", new ShowOptions
				{
					resultCallback = delegate (ShowResult result) {
						SceneManager.LoadScene("GameScene");
					}
				});
			}
			else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady)
			{
				MobileAdsManager.Instance.ShowInterstitialAds("GameScene");
			}
			else
			{
				SceneManager.LoadScene("GameScene");
			}
		}
		else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady)
		{
			MobileAdsManager.Instance.ShowInterstitialAds("GameScene");
		}
		else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsVideoAdReady)
		{
			Advertisement.Show("video", new ShowOptions
			{
				resultCallback = delegate(ShowResult result) {
					SceneManager.LoadScene("GameScene");
				}
			});
		}
		else
		{
			SceneManager.LoadScene("GameScene");
		}
	}

    public void SelectGames(string number)
    {
        if(PlayerPrefsKey.IsMouseOverUGUI)
            return;
        
        LoadingPanel.SetActive(true);
        // The string argument is used directly as the scene name.
        SceneManager.LoadSceneAsync(number);
    }
    
    void Update()
    {
        // Escape, which is also the Android back button, follows the same path as the exit button.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ExitGames();
        }
    }

    void OnDestroy()
    {
        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.HideBannerAds();
        }
    }
}
