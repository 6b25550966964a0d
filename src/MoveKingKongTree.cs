/*
 * Runs a scripted climb-and-fall for the player when PlayerAniController reports action
 * CurrentAniType. The player walks to PlayerMovePos and hangs from a ledge with its left hand
 * matched to PlayerHandPos. It then falls back to the same point with an effect and a camera
 * shake, walks to PlayerIdlePos and turns to yaw 180. Update moves the player according to three
 * phase flags, while timed Invokes switch between phases. HideChildItem resets all of it.
 */
using UnityEngine;


public class MoveKingKongTree : MonoBehaviour {

    public PlayerAniController playerControl;
    public ShakeCamera CameraShake;

    Transform PlayerTrans;
    public GameObject Item;
    public GameObject ItemEffect;
    public Transform PlayerMovePos;
    public Transform PlayerHandPos;
    public Transform PlayerIdlePos;

    bool PlayerIsMove;
    bool PlayerIsFall;
    bool PlayerIsBack;

    [SerializeField]
    bool IsMove = false;


    public AudioSource AudioMusic;
    public AudioClip[] Clips;

    public int CurrentAniType = 4;    //设置运动物体的种类
    public float MoveTime = 10;

    Vector3 PlayVec;
    Vector3 TargetPos;
    Vector3 LookTargetPos;

    float moveSpeed = 3f;
    float rotateSpeed = 2f;
    Vector3 euler;


    void Awake()
    {
        if (playerControl == null)
        {
            playerControl = FindObjectOfType<PlayerAniController>();
        }
    }
    void Start()
    {
        PlayerTrans = playerControl.transform;
        playerControl.MoveComplete += HandleMoveComplete;
    }

    /// <summary>
    /// Repeating the same index while the sequence runs does nothing, and any other index stops a
    /// running sequence.
    /// </summary>
    void HandleMoveComplete(object sender, int e)
    {
        if (e == -1 && IsMove)
        {
            // Pending Invokes (DelayLedge, MovePlayerFall, MovePlayerBack) would otherwise fire
            // after the cancel and restart the motion; the phase flags, item, music and animator
            // bools are reset with them.
            HideChildItem();
            return;
        }

        if (e == CurrentAniType && !IsMove)
        {
            IsMove = true;
            Item.SetActive(true);
            MovePlayer();
            // The timeout ends the sequence wherever it has reached. With the default 10 s, the
            // walk, the 4.5 s ledge hang and the return share that time.
            Invoke("HideChildItem", MoveTime);
        }
        else if (e == CurrentAniType && IsMove)
        {
            //do nothing
        }
        else if (IsMove)
        {
            HideChildItem();
        }
    }

    /// <summary>
    /// Uses the player's AudioSource, so each clip replaces whatever was playing. Clips needs at
    /// least five entries (indices 0 to 4).
    /// </summary>
    void PlaySound(AudioClip sound)
    {
        playerControl.AudioSet.clip = sound;
        playerControl.AudioSet.Play();
    }

    void MovePlayer()
    {
        PlaySound(Clips[0]);
        PlayerIsMove = true;
        TargetPos = PlayerMovePos.position;
        LookTargetPos = PlayerMovePos.position;
    }

    void HideEffect()
    {
        ItemEffect.SetActive(false);
    }

    void MovePlayerBack()
    {
        PlaySound(Clips[4]);
        playerControl.playerAni.SetBool("action4_move", true);
        TargetPos = PlayerIdlePos.position;
        LookTargetPos = PlayerIdlePos.position;
        PlayerIsMove = false;
        PlayerIsBack = true;
    }

    void MovePlayerFall()
    {
        PlaySound(Clips[2]);
        AudioMusic.Stop();
        Item.SetActive(false);
        playerControl.playerAni.SetBool("action4_down", true);
        TargetPos = PlayerMovePos.position;
        LookTargetPos = PlayerMovePos.position;
        PlayerIsMove = false;
        PlayerIsBack = false;
        PlayerIsFall = true;
    }


    void Update()
    {
        if (IsMove)
        {
            if (PlayerIsMove)
            {
                // Arrival starts the ledge phase, and SetMoveRotate still runs this frame.
                if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.1f)
                {
                    PlayerIsMove = false;
                    MoveUp();
                }

                SetMoveRotate();
            }
            else if (PlayerIsFall)
            {
                // On landing, this clears the fall bool, plays the impact sound, shows the effect
                // and shakes the camera. It then starts the walk back after 1 s and hides the
                // effect after 2 s.
                if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.1f)
                {
                    PlayerIsFall = false;
                    playerControl.playerAni.SetBool("action4_down", false);

                    PlaySound(Clips[3]);
                    ItemEffect.SetActive(true);
                    CameraShake.shake();
                    Invoke("MovePlayerBack", 1f);
                    Invoke("HideEffect", 2f);
                }
                SetMoveRotate();
            }
            else if (PlayerIsBack)
            {
                // Within 0.2 units of the idle point the player stops moving and only turns. The
                // phase ends once yaw lies between 179.5 and 180.5 degrees, and eulerAngles
                // reports yaw in 0..360.
                if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.2f)
                {
                    RotatePlayer();
                    Vector3 angles = PlayerTrans.rotation.eulerAngles;
                    if (angles.y >= 179.5f)
                    {
                        if (PlayerTrans.rotation.eulerAngles.y <= 180.5f)
                        {
                            playerControl.playerAni.SetBool("action4_move", false);
                            PlayerIsBack = false;
                        }
                    } 
                }
                else
                {
                    SetMoveRotate();
                }
            }

        }
    }

    void MoveUp()
    {
        playerControl.playerAni.SetBool("action4_Ledge", true);
        Invoke("DelayLedge", 0.1f);
        // Timeline from arrival: the ledge sound and hand match at 0.1 s, then the fall at 4.5 s.
        Invoke("MovePlayerFall", 4.5f);
    }

    void DelayLedge()
    {
        PlaySound(Clips[1]);
        AudioMusic.Play();
        // The weight mask (0,1,1) matches only the y and z of the hand position, with no rotation
        // weight. The match runs over normalized time 0 to 0.5 of the current animator state.
        playerControl.playerAni.MatchTarget(PlayerHandPos.position, Quaternion.identity, AvatarTarget.LeftHand, new MatchTargetWeightMask(new Vector3(0, 1, 1), 0), 0f, 0.5f);
    }

    void SetMoveRotate()
    {
        PlayerTrans.position = Vector3.MoveTowards(PlayerTrans.position, TargetPos, moveSpeed * Time.deltaTime);
        // Setting the look point to the player's own height keeps the rotation to yaw only.
        // Movement is 3 units per second, and rotation blends with t = 2*deltaTime.
        LookTargetPos.y = PlayerTrans.position.y;
        PlayerTrans.rotation = Quaternion.Lerp(PlayerTrans.rotation, Quaternion.LookRotation(LookTargetPos - PlayerTrans.position), rotateSpeed * Time.deltaTime);
    }

    void RotatePlayer()
    {
        euler = PlayerTrans.rotation.eulerAngles;
        // LerpAngle takes the shorter way round. For example, from 170 it turns up toward 180, and
        // from 200 it turns down toward it.
        euler.y = Mathf.LerpAngle(euler.y, 180, 2 * Time.deltaTime);
        PlayerTrans.rotation = Quaternion.Euler(0, euler.y, 0);
    }

    void HideChildItem()
    {
        IsMove = false;
        Item.SetActive(false);
        ItemEffect.SetActive(false);
        AudioMusic.Stop();
        CancelInvoke();
        StopAllCoroutines();
        PlayerIsMove = false;
        PlayerIsBack = false;
        PlayerIsFall = false;
        playerControl.playerAni.SetBool("action4_Ledge", false);
        playerControl.playerAni.SetBool("action4_down", false);
        playerControl.playerAni.SetBool("action4_move", false);
    }
    void OnDestroy()
    {
        playerControl.MoveComplete -= HandleMoveComplete;
    }
}
