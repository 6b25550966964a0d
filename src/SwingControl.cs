/*
 * Drives a swing ride as a sequence of steps: entering the trigger shows a guide hand, and
 * ClickMove walks the player to MovePos, turns them to yaw 0, then jumps them to SwingPos and
 * parents them to the seat. On the swing, horizontal mouse drags set a swing speed that is fed to
 * the item's Animator and decays frame by frame. JumpDown releases the player back to normal
 * control. IsMove, IsGuide and IsOnSwing choose the branch in Update and are checked in that
 * order.
 */
using UnityEngine;
using EnergyBarToolkit;
using InControl;

public class SwingControl : MonoBehaviour
{

    public MoveKingKongHand HandControl;
    public MixingCameraBlend CameraBlend;
    public Animator ItemAni;

    [Header("variable")]
    public bool IsMove;
    public bool IsGuide;
    public bool IsOnSwing;

    /// <summary>
    /// World offset from this object where the guide hand is placed on each guide frame.
    /// </summary>
    public Vector3 Offset = Vector3.zero;

    float TouchBeginTime;
    Vector3 TouchBegin = Vector3.zero;

    /// <summary>
    /// ShakeTargetSpeed is the decaying goal set by a drag, and ShakeSpeed eases toward it and is
    /// the value the Animator receives.
    /// </summary>
    float ShakeTargetSpeed;
    float ShakeSpeed;

    [SerializeField]
    int CurrentStep = -1;

    float moveSpeed = 2;

    Vector3 TargetPos = Vector3.zero;
    Vector3 MoveTargetPos = Vector3.zero;
    float rotateSpeed = 4;
    Vector3 euler;
    Vector3 idleEuler;
    [Header("Player variable")]
    Transform PlayerTrans;
    Animator PlayerAni;
    Rigidbody Rigid;
    PlayerMove MoveSet;
    [Header("Pos")]
    public Transform PlayerParent;
    public Transform MovePos;
    public Transform SwingPos;
    [Header("Audio")]
    public AudioSource AudioMusic;
    public AudioSource AudioBGMusic;
    [Header("UI")]
    public Transform GuideHand;
    public Transform GuideSwing;
    public GameObject SwingButton;

    void Start()
    {
        PlayerTrans = GameObject.FindGameObjectWithTag("Player").transform;
        PlayerAni = PlayerTrans.GetComponent<Animator>();
        Rigid = PlayerTrans.GetComponent<Rigidbody>();
        MoveSet = PlayerTrans.GetComponent<PlayerMove>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            IsGuide = true;
            GuideHand.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            GuideHand.gameObject.SetActive(false);
            IsGuide = false;
        }
    }

    /// <summary>
    /// Acts only while IsGuide is set, so a call outside the trigger does nothing. It hides the
    /// guide and starts step 1.
    /// </summary>
    public void ClickMove()
    {
        if (IsGuide)
        {
            GuideHand.gameObject.SetActive(false);
            IsGuide = false;

            IsMove = true;
            SetPlayerState(false);
            MovePlayer();
        }
    }

    void SetPlayerState(bool state)
    {
        if (state)
        {
            Rigid.isKinematic = false;
            MoveSet.enabled = true;
            TouchManager.ControlsEnabled = true;
            // Camera 0 is used on release and camera 1 while the player is driven by this script.
            CameraBlend.CurrentCamera = 0;
        }
        else
        {
            Rigid.isKinematic = true;
            MoveSet.enabled = false;
            TouchManager.ControlsEnabled = false;
            CameraBlend.CurrentCamera = 1;
        }
    }

    void MovePlayer()
    {
        // Walking uses speed 4 and the jump to the seat uses 8, so the last leg closes faster.
        moveSpeed = 4;
        CurrentStep = 1;

        TargetPos = MovePos.position;
        MoveTargetPos = MovePos.position;

        PlayerAni.SetBool("Move", true);
        PlayerAni.SetFloat("MoveSpeed", 1);
    }

    void MovePlayerToSwing()
    {
        moveSpeed = 8;
        CurrentStep = 3;

        TargetPos = SwingPos.position;
        MoveTargetPos = SwingPos.position;
    }

    void Update()
    {
        if (IsMove)
        {
            switch (CurrentStep)
            {
                case 1:
                    // After the first SetMoveRotate call, TargetPos.y equals the player's height,
                    // so this test measures horizontal distance only.
                    if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.1f)
                    {
                        CurrentStep = 2;
                    }
                    SetMoveRotate();
                    break;
                case 2:
                    // Yaw lies in [0, 360), so the window around 0 is taken on both sides.
                    if (PlayerTrans.rotation.eulerAngles.y <= 0.5f || PlayerTrans.rotation.eulerAngles.y >= 359.5f)
                    {
                        PlayerAni.SetBool("Move", false);
                        PlayerAni.SetTrigger("Jump");
                        MovePlayerToSwing();
                    }
                    else
                    {
                        RotatePlayer();
                    }
                    break;
                case 3:
                    // Judged on MoveTargetPos, the seat's real height; TargetPos is flattened for the facing.
                    if (Vector3.Distance(PlayerTrans.position, MoveTargetPos) <= 0.1f)
                    {
                        HandControl.IsSetIK = true;
                        PlayerTrans.SetParent(PlayerParent);
                        IsOnSwing = true;
                        IsMove = false;
                        GuideSwing.gameObject.SetActive(true);
                        SwingButton.SetActive(true);
                        AudioMusic.Play();
                        AudioBGMusic.Stop();
                    }
                    else
                    {
                        SetMoveRotate();
                    }
                    break;
            }
        }
        else if(IsGuide)
        {
            MadTransform.SetPosition(GuideHand, transform.position + Offset);
            // Points the hand's forward away from the camera so it stays turned toward the view.
            GuideHand.rotation = Quaternion.LookRotation(GuideHand.position - Camera.main.transform.position);
            // Keeps winding the swing down after JumpDown, because IsGuide is set then and the
            // IsOnSwing branch no longer runs.
            ResetSwing();
        }
        else if (IsOnSwing)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (GuideSwing.gameObject.activeSelf)
                {
                    GuideSwing.gameObject.SetActive(false);
                }
                TouchBegin = Input.mousePosition;
                TouchBeginTime = Time.time;
            }

            if (Input.GetMouseButtonUp(0))
            {
                float DragLength = Input.mousePosition.x - TouchBegin.x;
                DragLength = Mathf.Abs(DragLength) / 2000;
                float TimeDuration = Time.time - TouchBeginTime;

                // Speed is drag width per second in units of 2000 pixels. For example, 400 pixels
                // in 0.5 s gives 0.2 / 0.5 = 0.4. Abs drops the direction.
                ShakeTargetSpeed = DragLength / TimeDuration;
            }

            // Each frame takes 0.005 off the goal, so 0.4 runs out after 80 frames. Once the goal
            // reaches zero, ShakeSpeed snaps to 0 instead of easing down.
            if (ShakeTargetSpeed > 0)
            {
                ShakeTargetSpeed -= 0.005f;
                ShakeSpeed = Mathf.Lerp(ShakeSpeed, ShakeTargetSpeed, Time.deltaTime * 2);
            }
            else
            {
                ShakeSpeed = 0;
            }

            ItemAni.SetFloat("MoveSpeed", ShakeSpeed);
            ItemAni.SetFloat("MoveExtent", ShakeSpeed);
        }
        else
        {
            ResetSwing();
        }
    }

    void ResetSwing()
    {
        // Decays twenty times faster than on the swing (0.1 per frame), and writes to the Animator
        // only while the value is changing or needs zeroing.
        if (ShakeTargetSpeed > 0)
        {
            ShakeTargetSpeed -= 0.1f;
            ShakeSpeed = Mathf.Lerp(ShakeSpeed, ShakeTargetSpeed, Time.deltaTime * 2);
            ItemAni.SetFloat("MoveSpeed", ShakeSpeed);
            ItemAni.SetFloat("MoveExtent", ShakeSpeed);
        }
        else if (ShakeSpeed != 0)
        {
            ShakeSpeed = 0;
            ItemAni.SetFloat("MoveSpeed", ShakeSpeed);
            ItemAni.SetFloat("MoveExtent", ShakeSpeed);
        }
    }

    public void JumpDown()
    {
        PlayerTrans.SetParent(null);
        // Drops the pitch and roll inherited from the seat and keeps the facing.
        PlayerTrans.rotation = Quaternion.Euler(0, PlayerTrans.rotation.eulerAngles.y, 0);
        SetPlayerState(true);
        PlayerAni.SetTrigger("DoubleJump");
        HandControl.IsSetIK = false;
        IsOnSwing = false;
        // Setting IsGuide lets a new click remount the swing without leaving the trigger.
        IsGuide = true;
        SwingButton.SetActive(false);
        GuideHand.gameObject.SetActive(true);

        AudioMusic.Stop();
        AudioBGMusic.Play();
    }

    void SetMoveRotate()
    {
        // Lerp with moveSpeed * deltaTime closes a fixed share of the gap each frame. At speed 4
        // and 60 fps that is about 6.7%, so the approach slows near the target.
        PlayerTrans.position = Vector3.Lerp(PlayerTrans.position, MoveTargetPos, moveSpeed * Time.deltaTime);

        // The look target is flattened to the player's height so only the yaw turns. MoveTargetPos
        // keeps the real height for the position.
        TargetPos.y = PlayerTrans.position.y;
        PlayerTrans.rotation = Quaternion.Lerp(PlayerTrans.rotation,
                        Quaternion.LookRotation(TargetPos - PlayerTrans.position),
                        rotateSpeed * Time.deltaTime);
    }

    void SetMoveDown()
    {
        // Moves the player straight down by moveSpeed units per second.
        PlayerTrans.position += Vector3.down * moveSpeed * Time.deltaTime;
    }

    void RotatePlayer()
    {
        // Pitch and roll are zeroed while yaw eases toward 0 the shorter way round, since
        // LerpAngle wraps at 360.
        euler = PlayerTrans.rotation.eulerAngles;
        euler.y = Mathf.LerpAngle(euler.y, 0f, rotateSpeed * Time.deltaTime);
        PlayerTrans.rotation = Quaternion.Euler(0, euler.y, 0);
    }

    void RotatePlayerIdle()
    {
        idleEuler = PlayerTrans.rotation.eulerAngles;
        // Eases yaw toward 180 at a rate of deltaTime, a quarter of RotatePlayer's rate.
        idleEuler.y = Mathf.LerpAngle(idleEuler.y, 180f, Time.deltaTime);
        PlayerTrans.rotation = Quaternion.Euler(0, idleEuler.y, 0);
    }
}
