/*
 * Plays a scripted action when PlayerAniController reports action CurrentAniType. It schedules
 * sounds, shakes the camera, moves the player to Target, holds a roar and then brings the player
 * back to IdlePos. HandleMoveComplete starts or stops the sequence, and while IsMove is true
 * Update moves CurrentState from 1 to 2 to 3 and then to 0. Any other action number stops the
 * shake and timers, and -1 also restores the camera when IsCameraMove is set.
 */
using UnityEngine;
using System.Collections;

public class MoveItemTyran1 : MonoBehaviour 
{
    public PlayerAniController playerControl;

    /// <summary>
    /// 摇晃时间，和移动时间不一样
    /// </summary>
    public float MaxRoraingTime = 4.0f;

    public ShakeCamera CameraShake;
    public Transform Target;
    public Transform IdlePos;
    private Transform PlayerTrans;

    private Vector3 StartPos = Vector3.zero;
    private Quaternion StartRot = Quaternion.identity;

    public int CurrentAniType = 4;

    /// <summary>
    /// 是否开始移动了，没有开始移动，就不用去判断
    /// </summary>
    [SerializeField]
    private bool IsMove = false;

    public AudioClip[] Clips;
    /// <summary>
    /// Delay in seconds for the clip at the same index, so it needs at least as many entries as
    /// Clips.
    /// </summary>
    public float[] ClipTime;

    public bool IsCameraMove = false;
    public Transform Movetarget;
    private int CurrentState;
    private float RoaringTime = 0;

    void Awake()
    {
        if (playerControl == null)
        {
            playerControl = FindObjectOfType<PlayerAniController>();
        }        
    }

    void Start ()
    {
        playerControl.MoveComplete += HandleMoveComplete;
        PlayerTrans = playerControl.transform;
        if (IsCameraMove)
        {
            // The camera pose is saved only once here, so a cancel restores the pose from when
            // this component started.
            StartPos = Camera.main.transform.position;
            StartRot = Camera.main.transform.rotation;
        }
	}

    void HandleMoveComplete(object sender, int e)
    {
        
        // -1 cancels the action: it stops the shake, pending sounds and timers, and restores the
        // camera if it was moved.
        if (e == -1)
        {
            if (IsMove)
            {
                IsMove = false;
                CameraShake.StopShake();
                CancelInvoke();
                StopAllCoroutines();
                if (IsCameraMove)
                {
                    Camera.main.transform.position = StartPos;
                    Camera.main.transform.rotation = StartRot;
                }
            }
        }
        else
        {
            if (e == CurrentAniType)
            {
                if (!IsMove)
                {
                    if (Clips.Length > 0)
                    {
                        for (int i = 0; i < Clips.Length; i++)
                        {
                            // Each clip gets its own coroutine, so clips with delays 0 and 1.5
                            // start at those times after the action begins; StopAllCoroutines
                            // drops any that have not played yet.
                            StartCoroutine(PlaySound(Clips[i], ClipTime[i]));
                        }
                    }
                    InitData();
                    IsMove = true;
                }
            }
            else if (e != CurrentAniType && IsMove)
            {
                IsMove = false;
                CameraShake.StopShake();               
                CancelInvoke();
                StopAllCoroutines();
            }
        }
    }

    IEnumerator PlaySound(AudioClip sound, float time)
    {
        yield return new WaitForSeconds(time);
        playerControl.AudioSet.clip = sound;
        playerControl.AudioSet.Play();
    }

    /// <summary>
    /// 动作开始
    /// </summary>
    private void InitData()
    {
        //开始加速移动,并开启层的显示
        CurrentState = 1;
        RoaringTime = 0;
        playerControl.playerAni.SetBool("Action1_Roaring", false);
        playerControl.playerAni.SetBool("Action1_Back", true);
        CameraShake.setShakeTime = 6.0f;
        CameraShake.shake();
    }

    void Update()
    {
        if (IsMove)
        {
            if (CurrentState == 1)
            {
                //移动到目标位置
                PlayerTrans.position = Vector3.LerpUnclamped(PlayerTrans.position, Target.position, Time.deltaTime * 4);
                PlayerTrans.rotation = Quaternion.LerpUnclamped(PlayerTrans.rotation, Quaternion.Euler(new Vector3(0, 180, 0)), Time.deltaTime * 5);
                // Each frame the player moves about 4 × deltaTime of the remaining distance (about
                // 0.067 at 60 fps), so it slows near Target; the 0.5 threshold ends the approach.
                if (Vector3.Distance(PlayerTrans.position, Target.position) <= 0.5f)
                {
                    CurrentState = 2;
                    playerControl.playerAni.SetBool("Action1_Roaring", true);
                }
            }
            else if (CurrentState == 2)
            {
                RoaringTime += Time.deltaTime;
                // RoaringTime is not reset when state 3 begins; with the default 4 seconds, the
                // roar ends at 4 seconds and the return starts at 5.5.
                if (RoaringTime >= MaxRoraingTime)
                {
                    CurrentState = 3;
                    playerControl.playerAni.SetBool("Action1_Roaring", false);
                }
            }
            else
            {
                // Stopping the shake every frame ends it once the roar is over, before the six
                // seconds set in InitData run out.
                CameraShake.StopShake();
                RoaringTime += Time.deltaTime;
                if (RoaringTime >= MaxRoraingTime+1.5f)
                {
                    //回到原来的位置
                    PlayerTrans.position = Vector3.LerpUnclamped(PlayerTrans.position, IdlePos.position, Time.deltaTime * 4);
                    PlayerTrans.rotation = Quaternion.LerpUnclamped(PlayerTrans.rotation,Quaternion.Euler(new Vector3(0, 200, 0)), Time.deltaTime*2.5f);
                    // Coming within 0.2 of IdlePos ends the sequence; clearing IsMove lets the
                    // next start event run it again.
                    if (Vector3.Distance(PlayerTrans.position,IdlePos.position) <= 0.2f)
                    {
                        CurrentState = 0;
                        playerControl.playerAni.SetBool("Action1_Back", false);
                        HideChildItem();
                    }
                }
            }
        }
    }

    void HideChildItem()
    {
        IsMove = false;
    }

    void OnDestroy()
    {
        // Unsubscribes so the controller no longer calls into this destroyed component.
        playerControl.MoveComplete -= HandleMoveComplete;
    }
}
