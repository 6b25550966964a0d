/*
 * Shows a child object and plays timed sounds while the EatControl action numbered CurrentAniType
 * runs. It hides again after MoveTime seconds, on a cancel (-1), or when a different action
 * starts. EatControl is found in Awake and subscribed to in Start, so one must exist in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EatItem : MonoBehaviour {

    public EatControl playerControl;
    public GameObject ChildItem;

    public bool IsMove = false;


    public AudioSource AudioSet;
    public AudioClip[] clips;
    public float[] clipTimes;

    public int CurrentAniType = 4;    //设置运动物体的种类
    public float MoveTime = 10;

    void Awake()
    {
        playerControl = FindObjectOfType<EatControl>();
    }
    void Start()
    {
        playerControl.ActionCall += HandleMoveComplete;
    }

    void HandleMoveComplete(int e)
    {
        if (e == -1 && IsMove)
        {
            IsMove = false;
            CancelInvoke();
            ChildItem.SetActive(false);
            StopAllCoroutines();
            return;
        }

        if (e == CurrentAniType && !IsMove)
        {
            IsMove = true;        
            ChildItem.SetActive(true);

            // Each clip plays clipTimes[i] seconds after the start on one shared AudioSource, so a
            // later clip cuts off an earlier one. clips needs at least as many entries as
            // clipTimes.
            for (int i = 0; i < clipTimes.Length; i++) {
                StartCoroutine(PlaySound(clips[i], clipTimes[i]));
            }

            Invoke("HideChildItem", MoveTime);
        }
        else if (e == CurrentAniType && IsMove)
        {
            //do nothing
        }
        else if (ChildItem.activeSelf)
        {
            IsMove = false;
            CancelInvoke();
            ChildItem.SetActive(false);
            StopAllCoroutines();
        }
    }

    IEnumerator PlaySound(AudioClip clip, float time)
    {
        yield return new WaitForSeconds(time);
        AudioSet.clip = clip;
        AudioSet.Play();
    }


    void HideChildItem()
    {
        IsMove = false;
        ChildItem.SetActive(false);
    }
    void OnDestroy()
    {
        playerControl.ActionCall -= HandleMoveComplete;
    }
}
