/*
 * Lets the player drag the current food with the mouse while AimBoxing makes the character aim at
 * it. On release, if the food is inside this object's trigger, the eat animation and sound play.
 * The food is destroyed on every release. PlayAction separately starts numbered animator actions
 * and broadcasts the index through ActionCall.
 */
using UnityEngine;
using System;

public class EatControl : MonoBehaviour
{
    
    Vector3 MovePos;
    Vector3 screenSpace;
    public Transform CurrentFood;
    public Animator PlayerAnimator;

    bool CanEatFood;

    [Header("Delegate")]
    public Action<int> ActionCall;

    public AudioSource AudioSet;
    public AudioClip EatClip;

    public RootMotion.FinalIK.AimIK AimIKSet;

    public AimBoxing AimControl;
    public Vector3 AimSetPos;

    bool IsStart = true;

    void Start()
    {
        // Only the z of this projection is used. It fixes the screen depth at which the mouse is
        // turned back into world space, so dragged food stays at the depth of that point.
        screenSpace = Camera.main.WorldToScreenPoint(new Vector3(0, 0, -6.5f));
    }

    void Update()
    {
        if (CurrentFood == null)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            // IsStart makes MoveBegin run once per press, and MoveEnd sets it back.
            if (IsStart)
            {
                IsStart = false;
                MoveBegin(CurrentFood);
            }

            MovePos.Set(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            Vector3 v3 = Camera.main.ScreenToWorldPoint(MovePos);
            // Keeps the food within x -1..1 and y -0.5..2.5 in world units.
            v3.x = Mathf.Clamp(v3.x,-1f,1f);
            v3.y = Mathf.Clamp(v3.y,-0.5f,2.5f);
            CurrentFood.position = v3;
        }

        if (Input.GetMouseButtonUp(0))
        {
            MoveEnd();
        }
    }

    public void MoveBegin(Transform trans)
    {
        AimControl.enabled = true;
        AimControl.IsBack = false;
        AimControl.TargetPos = trans;
        CanEatFood = false;
        if (AimIKSet!=null)
        {
            AimIKSet.enabled = true;
        }
    }

    public void MoveEnd()
    {
        IsStart = true;
        // Starts AimBoxing's return to its rest position, after which it switches itself and the
        // solvers off.
        AimControl.IsBack = true;

        if (CanEatFood)
        {
            PlayerAnimator.SetTrigger("CloseEat");

            AudioSet.clip = EatClip;
            AudioSet.Play();
        }

        if (CurrentFood)
        {
            // After Destroy, Unity's null check on CurrentFood becomes true, so Update does
            // nothing until another food is assigned.
            Destroy(CurrentFood.gameObject);  
        }  
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Food"))
        {
            CanEatFood = true;
            PlayerAnimator.SetTrigger("Open");
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Food"))
        {
            CanEatFood = false;
            PlayerAnimator.SetTrigger("CloseNull");
        }
    }


    public void PlayAction(int index)
    {
        string s = "Action_" + index.ToString();
        AnimatorStateInfo AnimatorInfo = PlayerAnimator.GetCurrentAnimatorStateInfo(0);
        // Ignores a repeat request while the state tagged for this action is playing, or already
        // being transitioned to, on layer 0.
        if (AnimatorInfo.IsTag(s) || PlayerAnimator.GetNextAnimatorStateInfo(0).IsTag(s))
        {
            return;
        }
        
        PlayerAnimator.SetInteger("ActionType", index);
        PlayerAnimator.SetTrigger("EnterAction");

        // Listeners such as EatItem react to the index, and EatItem treats -1 as a cancel.
        ActionCall(index);
    }
}
