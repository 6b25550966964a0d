/*
 * Sets Parameter to a random index below Range on each entry into this state machine.
 */
using UnityEngine;

public class RandomBehavior : StateMachineBehaviour
{
    public int Range;
    private int BeforeId = -1;
    public string Parameter = "PrologueType";
    int CurrentId;
    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        CurrentId = UnityEngine.Random.Range(0, Range);
        // With Range 3, a repeated 2 steps to 3 and wraps to 0.
        if (BeforeId == CurrentId)
        {
            CurrentId++;
            if (CurrentId >= Range)
                CurrentId = 0;
        }
        BeforeId = CurrentId;
        animator.SetInteger(Parameter, CurrentId);
    }
}
