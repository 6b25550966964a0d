/*
 * Runs a scripted walk when the player controller reports action CurrentAniType: it schedules
 * sounds, shows Item, sends the player out to FoxMovePos and back to FoxIdlePos, and ends after
 * MoveTime. Invoke timers set the PlayerIsMove and PlayerIsBack flags that Update reads each frame
 * to steer the player. HideChildItem resets all of it, and only a run that reaches MoveTime
 * reports to the "more" panel.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MoveCatFox : MonoBehaviour
{
    public PlayerAniController playerControl;
    Transform PlayerTrans;
    public GameObject Item;

    public Transform FoxMovePos;
    public Transform FoxIdlePos;

    public int CurrentAniType = 4;
    public float MoveTime = 10;
    [SerializeField]
    bool IsMove = false;
    public AudioClip[] Clips;
    public float[] ClipTime;

    float moveSpeed = 3.0f;     //移动速度
    float rotateSpeed = 4.0f;    //旋转速度
    bool PlayerIsMove = false;
    bool PlayerIsBack = false;
    public float FoxMoveTime = 5;
    public float FoxBackTime = 5;
    Vector3 PlayVec;
    Vector3 TargetPos;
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

    void HandleMoveComplete(object sender, int e)
    {
        if (e == -1 && IsMove)
        {
            // The entrance cancels the walk as another action does, without counting toward the
            // "more" panel.
            HideChildItem(false);
        }
        else if (e == CurrentAniType && IsMove == false)
        {
            // ClipTime needs at least as many entries as Clips; all clips share AudioSet, so a
            // later start cuts off an earlier clip.
            if (Clips.Length > 0)
            {
                for (int i = 0; i < Clips.Length; i++)
                {
                    StartCoroutine(PlaySound(Clips[i], ClipTime[i]));
                }
            }
            IsMove = true;
            Item.SetActive(true);
            // All three timers count from this call, not from each other, so the walk out lasts at
            // most FoxBackTime minus FoxMoveTime seconds.
            Invoke("MovePlayer", FoxMoveTime);
            Invoke("MovePlayerBack", FoxBackTime);
            Invoke("HideChildItemCall", MoveTime);
        }
        else if (e != CurrentAniType && IsMove)
        {
            HideChildItem(false);
        }
    }
    IEnumerator PlaySound(AudioClip sound, float time)
    {
        yield return new WaitForSeconds(time);
        playerControl.AudioSet.clip = sound;
        playerControl.AudioSet.Play();
    }
    void MovePlayer()
    {
        PlayerIsMove = true;
        playerControl.playerAni.SetBool("Action2_Move", true);
        TargetPos = FoxMovePos.position;
    }
    void MovePlayerBack()
    {
        TargetPos = FoxIdlePos.position;
        PlayerIsMove = false;
        PlayerIsBack = true;
    }
    void Update()
    {
        if (IsMove)
        {
            if (PlayerIsMove)
            {
                // Tested before stepping, so the arrival frame still moves once; at 0.02 s frames
                // a step is 0.06, under 0.1. Afterwards the player stands until MovePlayerBack
                // fires.
                if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.1f)
                    PlayerIsMove = false;
                SetMoveRotate();
            }
            else if (PlayerIsBack)
            {
                // The wider 0.2 threshold ends the walk back; from then the player only turns in
                // place until its yaw is within half a degree of 180.
                if (Vector3.Distance(PlayerTrans.position, TargetPos) <= 0.2f)
                {
                    RotatePlayer();
                    if (PlayerTrans.rotation.eulerAngles.y >= 179.5f && PlayerTrans.rotation.eulerAngles.y <= 180.5f)
                    {
                        playerControl.playerAni.SetBool("Action2_Move", false);
                        PlayerIsBack = false;
                    }
                }
                else
                {
                    SetMoveRotate();
                }
            }
        }
    }

    void SetMoveRotate()
    {
        // Moves along the current facing and turns only gradually, so the player walks a curve
        // toward the target rather than a straight line.
        PlayVec = PlayerTrans.position + PlayerTrans.forward * moveSpeed * Time.deltaTime;
        PlayerTrans.position = PlayVec;
        // Flattening the target to the player's height keeps LookRotation level so the player does
        // not tilt.
        TargetPos.y = PlayerTrans.position.y;
        PlayerTrans.rotation = Quaternion.Lerp(PlayerTrans.rotation,
            Quaternion.LookRotation((TargetPos - PlayerTrans.position)), rotateSpeed * Time.deltaTime);
    }
    void RotatePlayer()
    {
        euler = PlayerTrans.rotation.eulerAngles;
        euler.y = Mathf.LerpAngle(euler.y, 180, 2 * Time.deltaTime);
        PlayerTrans.rotation = Quaternion.Euler(0, euler.y, 0);
    }

    void HideChildItemCall()
    {
        HideChildItem();
    }
    void HideChildItem(bool IsComplete = true)
    {
        IsMove = false;
        Item.SetActive(false);
        CancelInvoke();
        StopAllCoroutines();
        PlayerIsMove = false;
        PlayerIsBack = false;
        playerControl.playerAni.SetBool("Action2_Move", false);
        if (IsComplete)
            UIShowMore.Instance.ShowMore();
    }
    void OnDestroy()
    {
        playerControl.MoveComplete -= HandleMoveComplete;
    }
}
