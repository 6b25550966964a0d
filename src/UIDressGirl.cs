/*
 * Front end of the cloakroom. Button handlers play a click sound and forward to the Swapper, which
 * calls back through ChangeSliderStatus. The coin label follows PlayerPrefsKey.OnCoinChange while
 * the panel is enabled, a rewarded video adds coins, and leaving picks an ad order at random
 * before loading the main scene.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIDressGirl : MonoBehaviour
{
    public Swapper playerSwapper;
    private int CurrentClothesType;

    [Header("UI")]
    public UILabel CoinLabel;
    public GameObject Panel_NoCoin;
    public GameObject Panel_Select;
    public GameObject ClothesPanel;
    public UISlider usl;
    public UISprite usp;

    [Header("Sound")]
    public AudioSource AudioSet;
    public AudioClip ClickClip;
    public AudioClip BuyClip;

    private void Start()
    {
        CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
        if (ClothesPanel.activeSelf)
        {
            ClothesPanel.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled panel from
        // receiving coin updates.
        PlayerPrefsKey.OnCoinChange += CoinChange;
    }

    void OnDisable()
    {
        PlayerPrefsKey.OnCoinChange -= CoinChange;
    }

    private void CoinChange()
    {
        CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
    }

    #region 按钮控制
    public void ClickClothes(string ClothesType)
    {
        PlaySound(ClickClip);
        // ClothesType arrives as text from the button and is parsed as a slot index into
        // Swapper.Cloths; non-numeric text throws.
        CurrentClothesType = int.Parse(ClothesType);
        playerSwapper.Init(CurrentClothesType);
        if (!ClothesPanel.activeSelf)
        {
            ClothesPanel.SetActive(true);
        }
    }

    public void ChangePrevious()
    {
        PlaySound(ClickClip);
        playerSwapper.ChangePrevious();
    }

    public void ChangeNext()
    {
        PlaySound(ClickClip);
        playerSwapper.ChangeNext();
    }

    public void ClickConfirm()
    {
        PlaySound(ClickClip);
        // The slider acts as a toggle. A worn slot sets it to 0, so the next confirm restores the
        // default; an unworn slot sets it to 1, so the next confirm wears the preview.
        if(usl.value > 0.5f)
        {
            playerSwapper.ClickConfirm();
            ChangeSliderStatus(true);
        }
        else
        {
            playerSwapper.ClickDefault();
            ChangeSliderStatus(false);
        }
    }

    public void ChangeSliderStatus(bool isSelect)
    {
        if(isSelect)
        {
            usl.value = 0;
            usp.spriteName = "Confirm-Cloakroom";
        }
        else
        {
            usl.value = 1f;
            usp.spriteName = "Cancel-Cloakroom";
        }
    }

    public void ClickBuy()
    {
        PlaySound(ClickClip);
        playerSwapper.ClickBuy();
    }

    public void WatchAds()
    {
        PlaySound(ClickClip);

        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleAdsResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void HandleAdsResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            // Gives 20 coins per finished video; skipped or failed videos give nothing.
            PlayerPrefsKey.AddGameCoins(20);
            CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
        }
    }

    private void PlaySound(AudioClip clip)
    {
        // Because one source is reused, a new click sound cuts off any sound still playing.
        AudioSet.clip = clip;
        AudioSet.Play();
    }

    public void ClickBackToHome()
    {
        PlaySound(ClickClip);
        int k = Random.Range(0, 2);
        // k picks the preferred ad: an interstitial for 0 and a video for 1. If the preferred ad
        // is not ready the other is tried, and with neither ready the scene loads at once.
        if (k == 0)
        {
            if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady)
            {
                // The handler is attached before showing so the scene loads when the interstitial
                // closes; AdsHomeCall detaches it again.
                MobileAdsManager.Instance.InterstitialClosed += AdsHomeCall;
                MobileAdsManager.Instance.ShowInterstitial();
            }
            else
            {
                if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsVideoAdReady)
                {
                    // The scene loads on any video result: finished, skipped or failed.
                    var options = new ShowOptions { resultCallback = result => BackToHome() };
                    Advertisement.Show("video", options);
                }
                else
                {
                    BackToHome();
                }
            }
        }
        else
        {
            if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsVideoAdReady)
            {
                var options = new ShowOptions { resultCallback = result => BackToHome() };
                Advertisement.Show("video", options);
            }
            else
            {
                if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady)
                {
                    MobileAdsManager.Instance.InterstitialClosed += AdsHomeCall;
                    MobileAdsManager.Instance.ShowInterstitial();
                }
                else
                {
                    BackToHome();
                }
            }
        }
    }

    public void ClickAddCoin()
    {
        PlaySound(ClickClip);
        Panel_NoCoin.SetActive(true);
    }

    public void CloseAddCoin()
    {
        PlaySound(ClickClip);
        Panel_NoCoin.SetActive(false);
    }

    void AdsHomeCall()
    {
        // Detaching first keeps later interstitial closings from loading the scene again.
        MobileAdsManager.Instance.InterstitialClosed -= AdsHomeCall;
        BackToHome();
    }

    private void BackToHome()
    {
        SceneManager.LoadScene("GameScene");
    }
    #endregion
}
