/*
 * When the animator enters this state machine, writes a random integer from 1 through Range into
 * the named integer parameter.
 */
using UnityEngine;

namespace MalbersAnimations
{
    public class RandomBehavior : StateMachineBehaviour
    {
        public int Range;
        public string Parameter = "IDInt";

        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
            int range = UnityEngine.Random.Range(1, Range + 1);
            animator.SetInteger(Parameter, range);
        }
    }
}
