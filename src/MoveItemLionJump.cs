/*
 * Runs a trampoline trick for the pet. On MoveComplete with CurrentAniType, the pet hops on along
 * PathStart, bounces up and down, and leaves along PathOut. It is then placed at StartPos and
 * walks back along PathIn before returning to idle. Each tween's completion starts the next one,
 * and trickTween holds the current pet path. JumpNumber counts landings; IsMove blocks a second
 * start while the trick runs, -1 stops it, and any other code resets the pet.
 */
using UnityEngine;
using DG.Tweening;
using EazyTools;

public class MoveItemLionJump : MonoBehaviour {
    public PlayerAniController playerControl;
    public SkinnedMeshRenderer Trampoline;
    public GameObject ChildItem;
    public Animator ChildItemAni;
    public DOTweenPath PathStart;
    public DOTweenPath PathUp;
    public DOTweenPath PathDown;
    public DOTweenPath PathOut;
    public DOTweenPath PathIn;
    public Transform StartPos;
    public AudioClip Bounce;
    public AudioClip JumpSounds;
    //运动动画类型
    public int CurrentAniType = 4;
    [SerializeField]
    bool IsMove;
    // The pet's current trick path, the only tween on the pet that -1 stops.
    Tween trickTween;
    //第几次跳跃
    int JumpNumber;
    void Awake()
    {
        if (playerControl == null)
        {
            playerControl = FindObjectOfType<PlayerAniController>();
        }
    }
	// Use this for initialization
	void Start () {
        playerControl.MoveComplete += HandleMoveComplete;
    }

    private void HandleMoveComplete(object sender, int e)
    {
        if(e == -1 && IsMove)
        {
            IsMove = false;
            this.CancelInvoke();
            trickTween.Kill();
            if (ChildItem != null)
            {
                ChildItem.SetActive(false);
            }
            playerControl.isMove = false;
            return;
        }
        //人物开始跳跃
        if (e == CurrentAniType && !IsMove)
        {
            IsMove = true;
            // The count is reset for each trick, so every run makes the same number of bounces.
            JumpNumber = 0;
            if (ChildItem != null)
            {
                ChildItem.SetActive(true);
            }
            playerControl.isMove = true;
            playerControl.PlayAudio(JumpSounds, false, true);
            trickTween = playerControl.transform.DOPath(PathStart.wps.ToArray(), 1.0f, PathType.CatmullRom, PathMode.Full3D, 8, Color.red).SetAutoKill().OnWaypointChange(OnWayPointChange).OnComplete(DownMoveEnd);
        }
        else if (e == CurrentAniType && IsMove)
        {
            return;
        }
        else
        {
            //复位物体
            if(ChildItem!=null&& ChildItem.activeSelf)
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
        // The trampoline's Bounce animation is triggered when the entry hop reaches waypoint 6.
        if (point == 6)
        {
            ChildItemAni.SetTrigger("Bounce");
        }
    }
    void DownMoveEnd()
    {
        playerControl.PlayAudio(Bounce, true, false);
        // The count reaches 1 after PathStart and grows by one after each PathDown. The run is
        // therefore PathStart, up, down, up, down, then PathOut at 3, and the bounce sound plays
        // at all three landings.
        JumpNumber++;
        if (JumpNumber >= 3)
        {
            trickTween = playerControl.transform.DOPath(PathOut.wps.ToArray(), 0.5f, PathType.CatmullRom, PathMode.Full3D, 8, Color.red).SetAutoKill().OnComplete(MoveOutEnd).SetEase(Ease.InOutQuad);
        }
        else
        {
            trickTween = playerControl.transform.DOPath(PathUp.wps.ToArray(), 0.5f, PathType.CatmullRom, PathMode.Full3D, 8, Color.red).SetAutoKill().OnComplete(UpMoveEnd).SetEase(Ease.InOutQuad).OnWaypointChange(OnWayPointUp);
        }
    }
    void OnWayPointUp(int point)
    {
        if(point == 0)
        {
            // The Jump animation starts as the pet leaves the trampoline, at the first waypoint of
            // PathUp.
            playerControl.playerAni.SetTrigger("Jump");
        }
    }
    void UpMoveEnd()
    {
        trickTween = playerControl.transform.DOPath(PathDown.wps.ToArray(), 0.5f, PathType.CatmullRom, PathMode.Full3D, 8, Color.red).SetAutoKill().SetEase(Ease.InOutQuad).OnWaypointChange(OnWayPointDown).OnComplete(DownMoveEnd);
    }
    void OnWayPointDown(int point)
    {
        // The trampoline bounces as the pet lands, at waypoint 3 of the down path.
        if(point == 3)
        {
            ChildItemAni.SetTrigger("Bounce");
        }
    }
    void MoveOutEnd()
    {
        // The pet is moved to StartPos first, so the walk along PathIn starts there.
        playerControl.transform.localPosition = StartPos.localPosition;
        playerControl.transform.localRotation = StartPos.localRotation;
        playerControl.playerAni.SetBool("Move", true);
        //跳跃结束 开始开行
        trickTween = playerControl.transform.DOPath(PathIn.wps.ToArray(), 5.0f, PathType.CatmullRom, PathMode.Full3D, 8, Color.red).SetAutoKill().SetLookAt(0.01f).SetOptions(AxisConstraint.None, AxisConstraint.X | AxisConstraint.Z).SetAutoKill();
        // MoveEnd is timed to match the 5-second walk rather than hooked to its completion;
        // CancelInvoke in HandleMoveComplete drops this pending call when the trick is stopped or
        // reset.
        this.Invoke("MoveEnd",5.0f);
        if (ChildItem != null)
        {
            ChildItem.SetActive(false);
        }
    }
    void MoveEnd()
    {
        // The rotation is zeroed because SetLookAt turned the pet along PathIn.
        playerControl.transform.rotation = Quaternion.Euler(Vector3.zero);
        playerControl.playerAni.SetBool("Move", false);
        playerControl.ResetPlayerIdlePos();
        HideChildItem();
    }
    void HideChildItem()
    {
        // Unlike the ball trick, this does not hide the child item; MoveOutEnd or
        // HandleMoveComplete turns it off.
        IsMove = false;
        playerControl.playerAni.SetBool("Move", false);
        playerControl.isMove = false;
    }
    private void OnDestroy()
    {
        playerControl.MoveComplete -= HandleMoveComplete;
    }
}
