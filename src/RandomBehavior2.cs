/*
 * Sets Parameter to a random value from 0 to Range minus 1 on every entry to this state.
 */
using UnityEngine;

public class RandomBehavior2 : StateMachineBehaviour
{
    public int Range;
    private int BeforeId = -1;
    public string Parameter = "PrologueType";
    int CurrentId;
   public override void OnStateEnter(UnityEngine.Animator animator, UnityEngine.AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        CurrentId = UnityEngine.Random.Range(0, Range);
        // A repeated roll moves one up, wrapping to 0, so consecutive entries differ whenever
        // Range is at least 2.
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
