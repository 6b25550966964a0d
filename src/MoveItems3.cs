/*
 * Starts a delayed item sequence when the player controller reports CurrentAniType:
 * HandleMoveComplete only sets IsMove and schedules DelayStartSet, which plays the sounds, shows
 * and triggers ChildItem and starts the MoveTime and camera timers. MoveCamera tweens the main
 * camera to Movetarget and MoveCameraBack returns it to the pose stored in Start, hiding ChildItem
 * when done. The entrance or any other action cancels the timers and snaps the camera back.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MoveItems3 : MonoBehaviour
{
    public PlayerAniController playerControl;
    public GameObject ChildItem;
    public Animator ChildAni;
    public int CurrentAniType = 4;
    public float MoveTime = 10;
    [SerializeField]
    bool IsMove = false;
    public float DelayStart = 0;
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
            StartPos = Camera.main.transform.position;
            StartRot = Camera.main.transform.rotation;
        }
    }

    void HandleMoveComplete(object sender, int e)
    {
        // The entrance signal ends a running sequence; ChildItem is null-checked because it is
        // optional.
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
                Camera.main.transform.DOKill();
                Camera.main.transform.position = StartPos;
                Camera.main.transform.rotation = StartRot;
            }
        }
        else
        {
            if (e == CurrentAniType && IsMove == false)
            {

                // Set before the delay so repeated matching actions during DelayStart are ignored,
                // and a cancel during the delay drops the pending DelayStartSet through
                // CancelInvoke.
                IsMove = true;
                Invoke("DelayStartSet", DelayStart);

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
                // Covers a cancel while still waiting out DelayStart, when ChildItem is not yet
                // shown.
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

    void DelayStartSet()
    {
        // Each ClipTime counts from here, not from the action, so a clip at 1 with DelayStart 2
        // sounds 3 seconds after the trigger; ClipTime must be at least as long as Clips.
        if (Clips.Length > 0)
        {
            for (int i = 0; i < Clips.Length; i++)
            {
                StartCoroutine(PlaySound(Clips[i], ClipTime[i]));
            }
        }
        if (ChildItem != null)
        {
            ChildItem.SetActive(true);
            ChildAni.SetTrigger("Play");
        }
        // MoveTime and DelayTime also count from this call.
        Invoke("HideChildItem", MoveTime);
        if (IsCameraMove)
        {
            Invoke("MoveCamera", DelayTime);
        }
    }
    void MoveCamera()
    {
        Camera.main.transform.DOMove(Movetarget.position, MoveCameraTime).SetAutoKill();
        Camera.main.transform.DORotate(Movetarget.rotation.eulerAngles, MoveCameraTime).SetAutoKill();
        Invoke("MoveCameraBack", DelayBackTime);
    }

    void MoveCameraBack()
    {
        // Only the position tween hides ChildItem on completion; the rotation tween runs alongside
        // it for the same duration.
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
