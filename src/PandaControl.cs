/*
 * Drives the dance and fight buttons and a one-time drag tutorial. Start looks up the NGUI widgets
 * by path under UIOutDoor and wires their clicks. Progress is kept in PlayerPrefs: playing Dance1
 * reveals Dance2, and playing Dance2 reveals Fight. Each dance can be gated once behind a rewarded
 * video, and the first Fight click runs the tutorial instead of the fight. During the tutorial,
 * Update keeps a hand icon over the current target, and the public drag methods step through
 * GuideTips.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class PandaControl : MonoBehaviour
{

    public PlayerAniController PlayerControl;
    public UnityEngine.AI.NavMeshAgent PlayerNav;

    public Animator PlayerAni;
    public GameObject ButtonDance1;
    public GameObject ButtonDance2;
    public GameObject ButtonFight;

    GameObject BGCircle;

    public GameObject AdsDance1;
    public GameObject AdsDance2;

    public GameObject MainPanel;
    public GameObject TouchGuide;
    public GameObject TipBoder;
    public UILabel TipLabel;
    public Camera UICamera;
    public Transform[] Targets;
    public string[] GuideTips;

    public Animator FightButtonAni;

    public Transform StandsPos;

    public bool IsGuide;
    public int GuideStep;
    public bool CanDrag;

    public AudioClip DragLeftHandClip;
    public AudioClip DragRightHandClip;
    public AudioClip DragLeftFeetClip;
    public AudioClip DragRightFeetClip;
    public AudioClip Music1Clip;
    public AudioClip Music2Clip;
    public AudioClip FightClip;

    Vector3 SetVec;
    public bool MoveToStand = false;
    void Start()
    {
        // These lookups depend on the exact child names and paths in the UI hierarchy, so renaming
        // a child breaks them.
        Transform root = FindObjectOfType<UIOutDoor>().transform;
        MainPanel = root.Find("Panel_Main").gameObject;
        UICamera = root.Find("Camera").GetComponent<Camera>();
        ButtonDance1 = MainPanel.transform.Find("ButtonAction6").gameObject;
        AdsDance1 = ButtonDance1.transform.Find("Sprite").gameObject;
        // Assigning onClick replaces any handler already set on that listener.
        UIEventListener.Get(ButtonDance1).onClick = Dance1;

        ButtonDance2 = MainPanel.transform.Find("ButtonAction7").gameObject;
        AdsDance2 = ButtonDance2.transform.Find("Sprite").gameObject;
        UIEventListener.Get(ButtonDance2).onClick = Dance2;

        ButtonFight = MainPanel.transform.Find("ButtonAction8").gameObject;
        BGCircle = ButtonFight.transform.Find("BGCircle").gameObject;

        GameObject FightButton = ButtonFight.transform.Find("ButtonFight").gameObject;
        FightButtonAni = FightButton.GetComponent<Animator>();
        UIEventListener.Get(FightButton).onClick = ClickButtonFight;

        TouchGuide = root.Find("Panel_Guide/Hand").gameObject;
        TipBoder = root.Find("Panel_Guide/GuideTipsBoder").gameObject;
        TipLabel = TipBoder.transform.Find("Label").GetComponent<UILabel>();

        PlayerAni = PlayerControl.playerAni;

        InitData();
    }

    public void ClickButtonFight(GameObject button)
    {
        // Clicks are ignored while the layer-0 state tagged EnterGame plays.
        if (PlayerAni.GetCurrentAnimatorStateInfo(0).IsTag("EnterGame"))
        {
            return;
        }

        // GuideDrag 0 means the tutorial is not finished yet. The main panel is hidden, the repeat
        // state machine is stopped and the first tip is shown.
        if (PlayerPrefs.GetInt("GuideDrag", 0) == 0)
        {
            MainPanel.SetActive(false);
            PlayerAni.SetBool("Drag", true);
            PlayerControl.isMove = true;
            PlayerControl.StartOtherAction(20);
            PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.Stop;

            TouchGuide.SetActive(true);
            TipBoder.SetActive(true);
            TipLabel.text = GuideTips[0];
            IsGuide = true;
            CanDrag = true;
            PlayerControl.AudioSet.Stop();
            ResetStand();
        }
        else
        {
            Fight();
        }
    }

    /// <summary>
    /// ActionDance1 passes false after the first Dance1, which forces the Dance1 ad badge off.
    /// </summary>
    void InitData(bool IsInit= true)
    {
        // The badge appears only if the dance is still locked and a rewarded video is ready at
        // this moment.
        if (PlayerPrefs.GetInt("Dance1", 0) == 0 && Advertisement.IsReady("rewardedVideo") && IsInit != false)
        {
            AdsDance1.SetActive(true);
        }
        else
        {
            AdsDance1.SetActive(false);
        }

        if (PlayerPrefs.GetInt("ShowDance2", 0) == 0)
        {
            ButtonDance2.SetActive(false);
        }
        else
        {
            ButtonDance2.SetActive(true);

            if (PlayerPrefs.GetInt("Dance2", 0) == 0 && Advertisement.IsReady("rewardedVideo"))
            {
                AdsDance2.SetActive(true);
            }
            else
            {
                AdsDance2.SetActive(false);
            }
        }

        // State changes only on a mismatch: the button is hidden while ShowFight is 0, shown once
        // it is 1, and otherwise left as it is.
        if (PlayerPrefs.GetInt("ShowFight", 0) == 0 && ButtonFight.activeSelf)
        {
            ButtonFight.SetActive(false);
        }
        else if (!ButtonFight.activeSelf && PlayerPrefs.GetInt("ShowFight", 0) == 1)
        {
            ButtonFight.SetActive(true);
        }
    }

    /// <summary>
    /// Uses the same visibility rule as the end of InitData. A newly shown button also gets its
    /// animator and a highlight ring for 3 seconds.
    /// </summary>
    void InitButtonFight()
    {
        if (PlayerPrefs.GetInt("ShowFight", 0) == 0 && ButtonFight.activeSelf)
        {
            ButtonFight.SetActive(false);
        }
        else if (!ButtonFight.activeSelf && PlayerPrefs.GetInt("ShowFight", 0) == 1)
        {
            ButtonFight.SetActive(true);
            FightButtonAni.enabled = true;
            BGCircle.SetActive(true);
            Invoke("HideBG", 3f);
        }
    }

    void HideBG()
    {
        BGCircle.SetActive(false);
    }


    public void Dance1(GameObject button)
    {
        AnimatorStateInfo AnimatorInfo = PlayerAni.GetCurrentAnimatorStateInfo(0);
        if (AnimatorInfo.IsTag("EnterGame"))
        {
            return;
        }

        // Pressing again while the Music1-tagged state plays does nothing.
        if (PlayerAni.GetCurrentAnimatorStateInfo(0).IsTag("Music1"))
        {
            return;
        }

        if (PlayerPrefs.GetInt("Dance1", 0) == 0)
        {
            // If the dance is locked and an ad and badge are present, the video plays and its
            // callback unlocks Dance1 and starts it for any ShowResult. If it is locked without
            // them, the dance plays but stays locked.
            if (Advertisement.IsReady("rewardedVideo") && AdsDance1.activeSelf)
            {
                var options = new ShowOptions
                {
                    resultCallback = result =>
                    {
                        AdsDance1.SetActive(false);
                        PlayerPrefs.SetInt("Dance1", 1);
                        ActionDance1();                       
                    }
                };
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                ActionDance1();
            }
        }
        else
        {
            ActionDance1();
        }
    }

    void ActionDance1()
    {
        PlayerControl.PlayAudio(Music1Clip, false, false);
        ResetStand();
        PlayerControl.StartOtherAction(20);
        PlayerAni.SetTrigger("OtherAction1");
        // The first play of Dance1 stores ShowDance2 = 1 and refreshes the buttons so Dance2
        // appears.
        if (PlayerPrefs.GetInt("ShowDance2", 0) == 0)
        {
            PlayerPrefs.SetInt("ShowDance2", 1);
            InitData(false);
        }
    }

    public void Dance2(GameObject button)
    {
        AnimatorStateInfo AnimatorInfo = PlayerAni.GetCurrentAnimatorStateInfo(0);
        if (AnimatorInfo.IsTag("EnterGame"))
        {
            return;
        }

        if (PlayerAni.GetCurrentAnimatorStateInfo(0).IsTag("Music2"))
        {
            return;
        }

        if (PlayerPrefs.GetInt("Dance2", 0) == 0)
        {
            // Uses the same ad gate as Dance1, keyed on Dance2.
            if (Advertisement.IsReady("rewardedVideo") && AdsDance2.activeSelf)
            {
                var options = new ShowOptions
                {
                    resultCallback = result =>
                    {
                        AdsDance2.SetActive(false);
                        PlayerPrefs.SetInt("Dance2", 1);
                        ActionDance2();       
                    }
                };
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                ActionDance2();
            }
        }
        else
        {
            ActionDance2();
        }
    }

    void ActionDance2()
    {
        PlayerControl.PlayAudio(Music2Clip, false, false);
        ResetStand();
        PlayerControl.StartOtherAction(20);
        PlayerControl.playerAni.SetTrigger("OtherAction2");
        // GetInt without a default returns 0 for a missing key. So the first Dance2 sets ShowFight
        // and reveals the Fight button with its highlight.
        if (PlayerPrefs.GetInt("ShowFight") == 0)
        {
            PlayerPrefs.SetInt("ShowFight", 1);
            InitButtonFight();
        }
    }

    void Fight()
    {
        // Unlike the dances, Fight has no ad gate, and only an already running Fight-tagged state
        // blocks it.
        if (PlayerAni.GetCurrentAnimatorStateInfo(0).IsTag("Fight"))
        {
            return;
        }
        PlayerControl.PlayAudio(FightClip, false, false);
        ResetStand();
        PlayerControl.StartOtherAction(20);
        PlayerControl.playerAni.SetTrigger("OtherAction3");
    }

    void Update()
    {
        if (!IsGuide)
        {
            return;
        }

        // EndDrag sets MoveToStand, and until then the hand icon tracks the current target.
        if (MoveToStand)
        {
            SetVec = StandsPos.position;
            // Using the player's own height compares only horizontal distance, so arrival within
            // 0.1 units ignores the y of StandsPos.
            SetVec.y = PlayerControl.transform.position.y;
            if (Vector3.Distance(PlayerControl.transform.position, SetVec) <= 0.1f)
            {
                MoveToStand = false;
                PlayerNav.enabled = false;
                ResetStand();
                PlayerAni.SetBool("Run", false);
                // Steps 0 to 3 each play a clip and a drag animation, and step 2 delays its clip
                // by 0.5 s. Higher steps arrive here and trigger nothing.
                if (GuideStep == 0)
                {
                    PlayerControl.PlayAudio(DragLeftHandClip, false, false);
                    PlayerAni.SetTrigger("DragLeftHand");
                }
                else if(GuideStep == 1)
                {
                    PlayerControl.PlayAudio(DragRightHandClip, false, false);
                    PlayerAni.SetTrigger("DragRightHand");
                }
                else if (GuideStep == 2)
                {
                    Invoke("DelayLeftFeetSound",0.5f);
                    PlayerAni.SetTrigger("DragLeftFeet");
                }
                else if (GuideStep == 3)
                {
                    PlayerControl.PlayAudio(DragRightFeetClip, false, false);
                    PlayerAni.SetTrigger("DragRightFeet");
                }
            }
        }
        else
        {
            // Projects the target from the scene camera to screen space, then into the UI camera's
            // world at z 0, so the hand sits over it. Targets needs at least as many entries as
            // GuideTips.
            Vector3 vec = Camera.main.WorldToScreenPoint(Targets[GuideStep].position);
            vec.z = 0;
            TouchGuide.transform.position = UICamera.ScreenToWorldPoint(vec);
        }

    }


    void DelayLeftFeetSound()
    {
        PlayerControl.PlayAudio(DragLeftFeetClip, false, false);
    }


    /// <summary>
    /// These are the tutorial's public steps: StartDrag clears the hints, EndDrag sends the player
    /// back to the stand and ActionEnd advances the step. EndDrag clears CanDrag and ActionEnd sets
    /// it again.
    /// </summary>
    public void StartDrag()
    {
        PlayerAni.SetBool("Drag",false);
        TouchGuide.SetActive(false);
        TipBoder.SetActive(false);     
    }

    public void EndDrag()
    {
        PlayerNav.enabled = true;
        // The NavMeshAgent is enabled only for this walk. Update disables it on arrival so
        // ResetStand and the animator control the transform.
        PlayerNav.SetDestination(StandsPos.position);
        MoveToStand = true;
        PlayerAni.SetBool("Run", true);
        CanDrag = false;
    }

    public void ActionEnd()
    {
        CanDrag = true;

        // For example, with four tips, the fourth ActionEnd brings GuideStep to 4 and ends the
        // tutorial. It stores GuideDrag = 1, restores the main panel and returns the repeat state
        // machine to Idle.
        GuideStep++;

        if (GuideStep >= GuideTips.Length)
        {
            ResetStand();
            IsGuide = false;
            PlayerControl.isMove = false;
            PlayerAni.SetTrigger("EnterIdle");
            MainPanel.SetActive(true);
            PlayerPrefs.SetInt("GuideDrag", 1);
            PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.Idle;
        }
        else
        {
            TouchGuide.SetActive(true);
            TipBoder.SetActive(true);
            TipLabel.text = GuideTips[GuideStep];
        }
    }

    void ResetStand()
    {
        // Copies local values, so this object matches StandsPos in world space only when both
        // share the same parent.
        transform.localPosition = StandsPos.localPosition;
        transform.localRotation = StandsPos.localRotation;
    }
}
