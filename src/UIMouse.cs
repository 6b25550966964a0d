/*
 * Sets the background sprite and one unlockable action for the character type stored under
 * MouseType in PlayerPrefs. The action button is gated once per type behind a rewarded video, and
 * the unlock is kept under MouseAction plus the type number. StartAction then maps the type to an
 * animation.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UIMouse : MonoBehaviour {

    public SpriteRenderer BGSp;
    public GameObject AdsAction;
    PlayerAniController PlayerControl;
    int PlayerType;
    void Start()
    {
        // PlayerType is read only once here, so a change to MouseType takes effect at the next
        // Start.
        PlayerType = PlayerPrefs.GetInt("MouseType", 0);
        if (BGSp == null)
        {
            BGSp = GameObject.FindGameObjectWithTag("BG").GetComponent<SpriteRenderer>();
        }
        // Loads Resources/BG/bg plus the type number, for example bg2 for type 2.
        BGSp.sprite = Resources.Load("BG/bg" + PlayerType.ToString(), typeof(Sprite)) as Sprite;

        PlayerControl = FindObjectOfType<PlayerAniController>();

        // The badge shows only while this type is still locked and a rewarded video is ready now.
        if (Advertisement.IsReady("rewardedVideo")&& PlayerPrefs.GetInt("MouseAction" + PlayerType.ToString(), 0) == 0)
        {
            AdsAction.SetActive(true);
        }
        else
        {
            AdsAction.SetActive(false);
        }
    }

    public void ClickActionButton()
    {
        if (PlayerControl.playerAni.GetCurrentAnimatorStateInfo(0).IsTag("EnterGame"))
        {
            return;
        }

        if (PlayerPrefs.GetInt("MouseAction" + PlayerType.ToString(), 0) == 0)
        {
            // Without a ready ad or a visible badge, the action plays anyway and the type stays
            // locked.
            if (Advertisement.IsReady("rewardedVideo") && AdsAction.activeSelf)
            {
                var options = new ShowOptions
                {
                    resultCallback = result =>
                    {
                        // Only a finished video unlocks; a skipped or failed one plays the action once.
                        if (result == ShowResult.Finished)
                        {
                            AdsAction.SetActive(false);
                            PlayerPrefs.SetInt("MouseAction" + PlayerType.ToString(), 1);
                        }
                        StartAction();
                    }
                };
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                StartAction();
            }
        }
        else
        {
            StartAction();
        }    
    }

    void StartAction()
    {
        // Type n (0 to 6) starts other action 21 + n and sets trigger OtherAction_(n+1). For
        // example, type 3 gives 24 and OtherAction_4, and any other type does nothing.
        switch (PlayerType)
        {
            case 0:
                PlayerControl.StartOtherAction(21);
                PlayerControl.playerAni.SetTrigger("OtherAction_1");
                break;
            case 1:
                PlayerControl.StartOtherAction(22);
                PlayerControl.playerAni.SetTrigger("OtherAction_2");
                break;
            case 2:
                PlayerControl.StartOtherAction(23);
                PlayerControl.playerAni.SetTrigger("OtherAction_3");
                break;
            case 3:
                PlayerControl.StartOtherAction(24);
                PlayerControl.playerAni.SetTrigger("OtherAction_4");
                break;
            case 4:
                PlayerControl.StartOtherAction(25);
                PlayerControl.playerAni.SetTrigger("OtherAction_5");
                break;
            case 5:
                PlayerControl.StartOtherAction(26);
                PlayerControl.playerAni.SetTrigger("OtherAction_6");
                break;
            case 6:
                PlayerControl.StartOtherAction(27);
                PlayerControl.playerAni.SetTrigger("OtherAction_7");
                break;
        }
    }
}
