/*
 * Runs a ball trick for the pet controlled by PlayerAniController. When MoveComplete reports
 * CurrentAniType, the pet jumps along PathStart, then pet and ball roll along their own paths
 * before resetting to idle. IsMove guards the trick, so a repeat of that code is ignored while it
 * runs. A -1 stops the trick, and any other code resets both pet and ball. BallPos, taken in
 * Awake, is where the ball is put back each time.
 */
using UnityEngine;
using DG.Tweening;
using EazyTools;

public class MoveItemEleBall : MonoBehaviour {
    public PlayerAniController playerControl;
    public GameObject ChildItem;

    public Animator ChildItemAni;
    public DOTweenPath PathStart;
    public DOTweenPath PathMove;
    public DOTweenPath ItemMove;
    public Transform StartPos;

    public AudioClip Bounce;
    public AudioClip MoveSound;
    //可球出发点
    Vector3 BallPos;
    [SerializeField]
    bool IsMove;
    // The pet's current trick path, the only tween on the pet that -1 stops.
    Tween trickTween;
    //运动动画类型
    public int CurrentAniType = 4;
    void Awake()
    {
        if (playerControl == null)
        {
            playerControl = FindObjectOfType<PlayerAniController>();
        }
        BallPos = ChildItem.transform.localPosition;
    }

    // Use this for initialization
    void Start ()
    {
        // The subscription is made in Start, after Awake has found playerControl, and OnDestroy
        // removes it.
        playerControl.MoveComplete += HandleMoveComplete;
	}

    private void HandleMoveComplete(object sender, int e)
    {
        // -1 stops a running trick at once, without resetting the player position; the pet's other
        // tweens, such as the entrance path, go on.
        if (e == -1 && IsMove)
        {
            IsMove = false;
            this.CancelInvoke();
            trickTween.Kill();
            if (ChildItem != null)
            {
                ChildItem.transform.DOKill();
                ChildItem.SetActive(false);
            }
            playerControl.isMove = false;
            return;
        }
        //人物开始跳跃
        if (e == CurrentAniType && !IsMove)
        {
            IsMove = true;
            if (ChildItem != null)
            {
                ChildItem.SetActive(true);
                // Stops any roll tween still on the ball before moving the ball back to BallPos.
                ChildItem.transform.DOKill();
                ChildItem.transform.localPosition = BallPos;
            }
            playerControl.isMove = true;
            trickTween = playerControl.transform.DOPath(PathStart.wps.ToArray(), 1.0f, PathType.CatmullRom, PathMode.Full3D, 8, Color.red).SetAutoKill().OnWaypointChange(OnWayPointChange).OnComplete(DownMoveEnd);
        }
        else if (e == CurrentAniType && IsMove)
        {
            return;
        }
        else
        {
            //复位物体
            if (ChildItem != null && ChildItem.activeSelf)
            {
                this.CancelInvoke();
                if (ChildItem != null)
                {
                    ChildItem.SetActive(false);
                }
                HideChildItem();
                playerControl.transform.DOKill();
                playerControl.ResetPlayerIdlePos();
            }
            else
            {
                if (IsMove)
                {
                    playerControl.transform.DOKill();
                    playerControl.ResetPlayerIdlePos();
                    HideChildItem();
                    this.CancelInvoke();
                    playerControl.isMove = false;
                }
            }
        }
    }
    void OnWayPointChange(int point)
    {
        // When the jump reaches waypoint 6 of PathStart, the bounce sound plays and the ball's
        // Bounce animation is triggered.
        if (point == 6)
        {
            playerControl.PlayAudio(Bounce, true, false);
            ChildItemAni.SetTrigger("Bounce");
        }
    }
    void DownMoveEnd()
    {
        //跳跃结束 开始开行
        playerControl.playerAni.SetBool("Move", true);
        ChildItemAni.SetBool("Move", true);
        playerControl.PlayAudio(MoveSound, true, false);
        // With SetSpeedBased, 1.5 is a speed rather than a duration; rotation is locked on X and
        // Z, so the pet only turns about Y as it looks ahead along the path.
        trickTween = playerControl.transform.DOPath(PathMove.wps.ToArray(), 1.5f, PathType.CatmullRom, PathMode.Full3D, 8, Color.red).SetAutoKill().SetSpeedBased().SetLookAt(0.1f).OnComplete(MoveEnd).SetEase(Ease.Linear).SetOptions(AxisConstraint.None, AxisConstraint.X | AxisConstraint.Z);
        // The ball's path also ends in MoveEnd, so MoveEnd can run twice, once for each path that
        // finishes.
        ChildItem.transform.DOPath(ItemMove.wps.ToArray(), 1.5f, PathType.CatmullRom, PathMode.Full3D, 8, Color.red).SetAutoKill().SetSpeedBased().OnComplete(MoveEnd).SetEase(Ease.Linear);
    }
    void MoveEnd()
    {
        playerControl.transform.rotation = Quaternion.Euler(Vector3.zero);
        playerControl.playerAni.SetBool("Move", false);
        ChildItemAni.SetBool("Move", false);
        playerControl.ResetPlayerIdlePos();
        HideChildItem();
    }
    void HideChildItem()
    {
        // Clearing IsMove here is what lets the next CurrentAniType start the trick again.
        IsMove = false;
        playerControl.playerAni.SetBool("Move", false);
        ChildItemAni.SetBool("Move", false);
        ChildItem.SetActive(false);
        playerControl.isMove = false;
    }
    private void OnDestroy()
    {
        playerControl.MoveComplete -= HandleMoveComplete;
    }
}
