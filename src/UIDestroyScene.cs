/*
 * Drives the destruction scene's HUD. On start it initializes the destruction, area-damage and
 * mission managers and binds the coin label to coin-change events. It may then show an
 * interstitial or video ad before revealing the main panel and enabling touch controls. It also
 * exposes experience and level display setters, plus pause, resume and exit handlers that switch
 * Time.timeScale.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InControl;

public class UIDestroyScene : MonoBehaviour
{
    public GameObject CommonPanel;
    public GameObject PausePanel;
    public Image ExpPro;
    public Text CoinText;
    public Text LevelText;
    public Animator LevelAni;

    public AudioClip ClickClip;
    public AudioClip CoinClip;

    void Start()
    {
        DestructibleManager.Initialize();
        AreaDamageManager.Initialize();
        MissionManager.Initialize();

        PlayerPrefsKey.OnCoinChange += SetCoins;
        SetCoins();

        StartAds();
    }

    void OnDestroy()
    {
        // Unsubscribing stops the static event from calling SetCoins on this destroyed object's
        // text.
        PlayerPrefsKey.OnCoinChange -= SetCoins;
    }

    void SetCoins()
    {
        CoinText.text = PlayerPrefsKey.GetGameCoins().ToString();
    }


    public void SetExpProgress(float value)
    {
        ExpPro.fillAmount = value;
    }

    public void SetLevel(int Level)
    {
        LevelText.text = Level.ToString();
        LevelAni.SetTrigger("Upgrade");
    }

    void StartAds()
    {
        PlayerPrefsKey.DestroyAdsNumber++;

        if (PlayerPrefsKey.CanShowDestroyAds)
        {
            if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady)
            {
                PlayerPrefsKey.DestroyShowAdsNumber++;

                // The panel is revealed only after the interstitial closes, and DelayAdsCall then
                // unsubscribes itself so it runs once.
                MobileAdsManager.Instance.InterstitialClosed += DelayAdsCall;

                MobileAdsManager.Instance.ShowInterstitial();
            }
            else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsVideoAdReady)
            {
                ShowOptions options = new ShowOptions();
                // The callback ignores the result, so the UI appears whether the video was
                // finished, skipped or failed.
                options.resultCallback = result =>
                {
                    PlayerPrefsKey.DestroyShowAdsNumber++;

                    ShowUI();
                };
                Advertisement.Show("video", options);
            }
            else
            {
                ShowUI();
            }
        }
        else
        {
            ShowUI();
        }
    }

    void DelayAdsCall()
    {
        MobileAdsManager.Instance.InterstitialClosed -= DelayAdsCall;

        ShowUI();
    }

    void ShowUI()
    {
        CommonPanel.SetActive(true);
        TouchManager.ControlsEnabled = true;
    }

    //暂停游戏
    public void PauseGame()
    {
        DestroySpace.AudioManager.Instance.PlaySound(ClickClip, 1f, true);

        PausePanel.SetActive(true);
        TouchManager.Instance.controlsEnabled = false;
        // A time scale of 0 freezes physics and scaled time until PauseResume sets it back to 1.
        Time.timeScale = 0;
    }


    public void PauseResume()
    {
        DestroySpace.AudioManager.Instance.PlaySound(ClickClip, 1f, true);

        Time.timeScale = 1;

        PausePanel.SetActive(false);
        TouchManager.ControlsEnabled = true;
    }

    public void PauseExit()
    {
        DestroySpace.AudioManager.Instance.PlaySound(ClickClip, 1f, true);

        // Normal time is restored before leaving, because timeScale carries over into the loaded
        // scene.
        Time.timeScale = 1;

        SceneManager.LoadScene("GameScene");
    }
}
