/*
 * Shows and animates ChildItem, plays timed sounds and can fly the main camera to Movetarget and
 * back when the player controller reports CurrentAniType. HandleMoveComplete starts the run, or
 * cancels it on -1 or on any other action. Invoke timers chain MoveCamera into MoveCameraBack,
 * whose tween completion hides ChildItem, as the MoveTime timer also does. Cancelling snaps the
 * camera to the pose captured in Start.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MoveItems2 : MonoBehaviour
{
    public PlayerAniController playerControl;
    public GameObject ChildItem;
    public Animator ChildAni;
    public int CurrentAniType = 4;
    public float MoveTime = 10;
    [SerializeField]
    bool IsMove = false;

    public AudioClip[] Clips;
    public float[] ClipTime;

    public bool IsCameraMove = false;
    public Transform Movetarget;
    public float DelayTime;
    public float MoveCameraTime;
    public float DelayBackTime;
    Vector3 StartPos = Vector3.zero;
    Quaternion StartRot = Quaternion.identity;
    void Awake()
    {
        if (playerControl == null)
        {
            playerControl = FindObjectOfType<PlayerAniController>();
        }

    }

    void Start()
    {
        playerControl.MoveComplete += HandleMoveComplete;
        if (IsCameraMove)
        {
            // The pose is read once here and reused for every restore, so any later move of the
            // main camera made elsewhere is undone on cancel.
            StartPos = Camera.main.transform.position;
            StartRot = Camera.main.transform.rotation;
        }
    }

    void HandleMoveComplete(object sender, int e)
    {
        // Handles the entrance only while a run is active; otherwise -1 falls through to the
        // checks below.
        if (e == -1 && IsMove)
        {
            IsMove = false;
            CancelInvoke();
            StopAllCoroutines();
            if (ChildItem != null)
            {
                ChildItem.SetActive(false);
            }
            if (IsCameraMove)
            {
                // DOKill stops the running tweens first so they cannot drag the camera away from
                // the restored pose on later frames.
                Camera.main.transform.DOKill();
                Camera.main.transform.position = StartPos;
                Camera.main.transform.rotation = StartRot;
            }
        }
        else
        {
            if (e == CurrentAniType && IsMove == false)
            {
                if (Clips.Length > 0)
                {
                    for (int i = 0; i < Clips.Length; i++)
                    {
                        StartCoroutine(PlaySound(Clips[i], ClipTime[i]));
                    }
                }
                IsMove = true;

                if (ChildItem != null)
                {
                    ChildItem.SetActive(true);
                    ChildAni.SetTrigger("Play");
                }
                // Runs apart from the camera timers, so ChildItem may hide before the camera has
                // returned; HideChildItem leaves the camera alone.
                Invoke("HideChildItem", MoveTime);
                if (IsCameraMove)
                {
                    Invoke("MoveCamera", DelayTime);
                }
            }
            else if (e != CurrentAniType && ChildItem != null && ChildItem.activeSelf)
            {
                IsMove = false;
                CancelInvoke();
                StopAllCoroutines();
                ChildItem.SetActive(false);
                if (IsCameraMove)
                {
                    Camera.main.transform.DOKill();
                    Camera.main.transform.position = StartPos;
                    Camera.main.transform.rotation = StartRot;
                }
            }
            else if (e != CurrentAniType && IsMove)
            {
                IsMove = false;
                CancelInvoke();
                StopAllCoroutines();
                if (IsCameraMove)
                {
                    Camera.main.transform.DOKill();
                    Camera.main.transform.position = StartPos;
                    Camera.main.transform.rotation = StartRot;
                }
            }

        }
    }
    IEnumerator PlaySound(AudioClip sound, float time)
    {
        yield return new WaitForSeconds(time);
        playerControl.AudioSet.clip = sound;
        playerControl.AudioSet.Play();
    }

    void MoveCamera()
    {
        Camera.main.transform.DOMove(Movetarget.position, MoveCameraTime).SetAutoKill();
        Camera.main.transform.DORotate(Movetarget.rotation.eulerAngles, MoveCameraTime).SetAutoKill();
        // DelayBackTime counts from the start of the outward tween, so it includes MoveCameraTime;
        // for example 1 and 3 leave the camera at Movetarget for 2 seconds.
        Invoke("MoveCameraBack", DelayBackTime);
    }

    void MoveCameraBack()
    {
        Camera.main.transform.DOMove(StartPos, MoveCameraTime).SetAutoKill().OnComplete(HideChildItem);
        Camera.main.transform.DORotate(StartRot.eulerAngles, MoveCameraTime).SetAutoKill();
    }
    void HideChildItem()
    {
        IsMove = false;
        if (ChildItem != null)
        {
            ChildItem.SetActive(false);
        }
    }
    void OnDestroy()
    {
        playerControl.MoveComplete -= HandleMoveComplete;
    }
}
