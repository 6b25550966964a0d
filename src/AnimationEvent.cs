/*
 * Sets a named trigger or switches on a named bool on the assigned Animator.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour
{
    public Animator animator;

    private void Start()
    {

    }
    public void EventCallTrigger(string triggerName)
    {
        animator.SetTrigger(triggerName);
    }
    /// <summary>
    /// Only sets the bool to true; nothing here sets it back to false.
    /// </summary>
    public void EventCallBool(string boolName)
    {
        animator.SetBool(boolName,true);
    }
}
