/*
 * Runs the main outdoor screen. It forwards taps to the animation controller, opens store pages,
 * shares and rates, and opens or closes the more-apps, rate and exit panels. Awake sets the static
 * instance and adjusts the menu; Start fills in any references left unassigned, shows the banner
 * and decides whether to open the cross-promo window. Opening the exit panel pauses time and hides
 * ads, while closing a panel sets timeScale back to 1 and shows ads again. Update sends Escape to
 * the first open panel in a fixed order, or opens the exit panel when none is open.
 */
using UnityEngine;
using DeadMosquito.AndroidGoodies;

public class UIOutDoor : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it holds whichever instance ran Awake last.
    /// </summary>
    public static UIOutDoor instance;
    public PlayerAniController playerSet;
    public ScreenShotControl ScreenShot;
    public RepeatStateMachine repeatSet;
    

    public GameObject MainPanel;
    public GameObject MoreAppPanel;
    public GameObject RatePanel;
    public GameObject ExitPanel;

    /// <summary>
    /// ClickMoreApp indexes this array with a button name parsed as an int, so valid names are 0
    /// through 26.
    /// </summary>
    string[] moreApp = new string[27] {"market://details?id=talking.toy.funny.pumpkin",    
        "market://details?id=talking.toy.funny.elephant",    
        "market://details?id=talking.toy.funny.donkey",    
        "market://details?id=talking.toy.funny.chicken",    
        "market://details?id=talking.toy.funny.giraffe",
        "market://details?id=talking.toy.funny.monkey",
        "market://details?id=talking.toy.funny.scarecrow",
        "market://details?id=talking.toy.bear.plush",
        "market://details?id=talking.toy.dog.crazy",
        "market://details?id=talking.toy.santa.claus",
        "market://details?id=talking.toy.pretty.girl",
        "market://details?id=talking.toy.funny.couple",
        "market://details?id=talking.toy.funny.ostrich",
        "market://details?id=talking.toy.funny.panda",
        "market://details?id=talking.toy.funny.lion",
        "market://details?id=talking.toy.teddy.bear",
        "market://details?id=talking.toy.sweet.girl",
        "market://details?id=talking.toy.tyrannosaurus.rex",
        "market://details?id=toy.funny.panda.bubble",
        "market://details?id=game.funny.match.candy",
        "market://details?id=talking.toy.pet.match",
        "market://details?id=talking.toy.panda.run",
        "market://details?id=toy.funny.parrot.bubble",
        "market://details?id=talking.myasia.girl",
        "market://details?id=talking.santa.claus.run",
        "market://details?id=talking.girl.friend",
        "market://details?id=talking.toy.parrot",
    };

    /// <summary>
    /// While true, ClickPlayerAni ignores taps made while the pointer is over UGUI.
    /// </summary>
    public bool IsNGUI = true;

    void Awake()
    {
        Debug.Log("===================");
        // Turns off the default logger after the marker line, so later Debug.Log calls print
        // nothing.
        Debug.logger.logEnabled = false;
        instance = this;

        //加载平台不一样的几项菜单
        try
        {
            // If "UI Root" or the child path is missing, Find returns null and the dereference
            // throws. The empty catch lets Awake go on to the next line.
            GameObject.Find("UI Root").transform.Find("Panel_Main/ButtonGame").gameObject.SetActive(false);
        }
        catch (System.Exception)
        {

        }

        gmTerminator.gm.gmst_findChangeText2(GameObject.Find("UIReplace"), "UI Root/Panel_Main/ButtonMore/Sprite/Label", "隐私政策", 0);
    }

    void Start()
    {
        // NeverSleep keeps the screen on while the toy is shown.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        // References set in the Inspector are kept. FindObjectOfType only fills nulls, and it can
        // still return null if no such object is in the scene.
        if (playerSet == null)
        {
            playerSet = GameObject.FindObjectOfType<PlayerAniController>();
        }
        if (repeatSet == null)
        {
            repeatSet = GameObject.FindObjectOfType<RepeatStateMachine>();
        }
        if (ScreenShot == null)
        {
            ScreenShot = GameObject.FindObjectOfType<ScreenShotControl>();
        }

        // Makes the scene start unpaused, whatever timeScale was when it loaded.
        Time.timeScale = 1;

        ShowBannerAds();

        // On first launch the stored value is 0, so the else branch saves 1 and no promo is shown.
        // On any later launch the promo window opens, but only if IsShowNetMore is false and a
        // controller instance exists.
        if (PlayerPrefs.GetInt("FirstLoadMore", 0) != 0 && !PlayerPrefsKey.IsShowNetMore)
        {
            if (Velnotia.CrossPromo.CrossPromoController.Instance != null)
            {
                Velnotia.CrossPromo.CrossPromoController.Instance.ShowPromoWindow();
            }
        }
        else
        {
            PlayerPrefs.SetInt("FirstLoadMore", 1);
        }
    }

    private void ShowBannerAds()
    {
        if (MobileAdsManager.Instance != null)
        {
            MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
        }
    }


    //点击按钮
    public void ClickPlayerAni(string name)
    {
        // Both conditions must hold for the tap to be dropped. With IsNGUI false, every tap
        // reaches playerSet.
        if(PlayerPrefsKey.IsMouseOverUGUI && IsNGUI)
        {
            return ;
        }

        playerSet.ClickAniButton(name);
    }

    //显示更多程序
    public void ShowMoreApp()
    {
        //更多APP
        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "2");

    }

    public void CloseMoreApp()
    {
        ShowAds();

        MoreAppPanel.SetActive(false);
    }

    public void ClickMoreApp(string ButtonName)
    {
        // A name that is not numeric makes int.Parse throw. A number outside 0–26 makes the array
        // access throw.
        int index = int.Parse(ButtonName);

        Application.OpenURL(moreApp[index]);
    }

    public void ClickMoreApp2(string url)
    {
        Application.OpenURL(url);
    }

    public void ShowRatePanel()
    {
        //去评分
        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "0");
    }

    public void CloseRatePanel()
    {
        Time.timeScale = 1;
        ShowAds();

        RatePanel.SetActive(false);
    }

    public void Share()
    {
        // Closing first restores timeScale and ads, then the share sheet opens.
        CloseRatePanel();

        AGShare.ShareText("Share to Friends",
                "I find a cool Talking Game, the link is market://details?id=" + Application.identifier + " . Wish play with you.Come join me! ",
                true, "Share via...");
    }

    public void Rate()
    {
        CloseRatePanel();

        // Builds the store link from this app's own identifier, so it needs no hard-coded id.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    private void HideAds()
    {
        if(MoreAppsHandler.Instance != null)
        {
            MoreAppsHandler.Instance.HideButton();
        }
        // This check uses the instance as a bool, while ShowBannerAds compares it with null.
        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.HideBannerAds();
        }
    }

    public void ShowAds()
    {
        if (MoreAppsHandler.Instance != null)
        {
            MoreAppsHandler.Instance.ShowButton();
        }
        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
        }
    }

    public void SmallGames()
    {
        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "3");
    }

    public void GoDress()
    {
        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.HideBannerAds();
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene("DressScene");
    }

    public void ShowExitPanel()
    {
        // Pauses time-scaled updates while the exit prompt is shown. HideExitPanel and Exit undo
        // this.
        Time.timeScale = 0;
        HideAds();

        ExitPanel.SetActive(true);
    }
    public void HideExitPanel()
    {
        Time.timeScale = 1;
        ShowAds();

        ExitPanel.SetActive(false);
    }

    public void Exit()
    {
        // Resets timeScale and removes the banner before asking the app to quit.
        Time.timeScale = 1;

        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.DestroyBanner();
        }
        Application.Quit();
    }

    private void Update()
    {
        // Only one panel closes per Escape press, checked in this order: more-apps, rate, exit,
        // screenshot. If none is open, the exit panel opens.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MoreAppPanel.activeSelf)
            {
                CloseMoreApp();
            }
            else if (RatePanel.activeSelf)
            {
                CloseRatePanel();
            }
            else if (ExitPanel.activeSelf)
            {
                HideExitPanel();
            }
            else if (ScreenShot.ScreenShotPanel.activeSelf)
            {
                // Uses the screenshot controller's own close routine rather than deactivating its
                // panel directly.
                ScreenShot.CloseScreenShot();
            }
            else
            {
                ShowExitPanel();
            }
        }
    }
}
