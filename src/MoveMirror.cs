/*
 * Shows a temporary mirror copy when the player controller reports animation type CurrentAniType.
 * On a matching MoveComplete it clones ChildItem under this object and schedules removal after
 * MoveTime seconds. A later -1 or any other value removes the copy early and cancels the timer,
 * while repeat matches are ignored.
 */
using UnityEngine;

public class MoveMirror : MonoBehaviour
{
    public PlayerAniController playerControl;

    public GameObject ChildItem;

    public int CurrentAniType = 4;//整个阶段状态为4的时候赋值启用；
    public float MoveTime = 10f;//镜子存在时间；

    private GameObject Mirror;
    private bool IsMove;//判定是否当前在存在状态，防止镜子panel在使用的时候再出现一个产生新镜子；

    private void Awake()
    {
        // Found in Awake so that Start can subscribe to it, and OnDestroy unsubscribes from the
        // same instance.
        playerControl = FindObjectOfType<PlayerAniController>();
    }

    // Use this for initialization
    private void Start()
    {
        playerControl.MoveComplete += HandleMoveComplete;
    }

    private void HandleMoveComplete(object sender, int e)
    {
        if (e == -1 && IsMove)//有随机动作的时候切换镜子；
        {
            IsMove = false;
            CancelInvoke();
            if (Mirror)
            {
                Destroy(Mirror);
            }
            return;

        }

        if (e == CurrentAniType && !IsMove)
        {
            IsMove = true;
            //反射平面
            Mirror = Instantiate(ChildItem, ChildItem.transform.position, ChildItem.transform.rotation);
            Mirror.transform.parent = transform;

            Mirror.SetActive(true);

            // The removal is scheduled by string name, so HideChildItem must keep that name, and
            // CancelInvoke elsewhere stops this pending call.
            Invoke("HideChildItem", MoveTime);
        }
        else if (e == CurrentAniType && IsMove)
        {

        }
        else if (IsMove)
        {
            IsMove = false;
            CancelInvoke();
            if (Mirror)
            {
                Destroy(Mirror);
            }
        }
    }

    private void HideChildItem()
    {
        IsMove = false;

        if (Mirror)
        {
            Destroy(Mirror);
        }
    }

    private void OnDestroy()
    {
        playerControl.MoveComplete -= HandleMoveComplete;
    }
}
