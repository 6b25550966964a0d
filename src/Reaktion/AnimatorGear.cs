/*
 * Links an Animator to a reaktor output. Each frame, an enabled speed modifier sets the animator
 * speed from the output, and the named Animator trigger fires whenever the trigger's Update
 * returns true. The reaktor link is initialized in Awake, before any Update reads Output.
 */
using UnityEngine;

namespace Reaktion {
[AddComponentMenu("Reaktion/Gear/Animator Gear")]
public class AnimatorGear : MonoBehaviour
{
    public ReaktorLink reaktor;
    public Modifier speed;
    public Trigger trigger;
    public string triggerName;

    Animator animator;

    void Awake()
    {
        reaktor.Initialize(this);
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (speed.enabled) animator.speed = speed.Evaluate(reaktor.Output);

        if (trigger.Update(reaktor.Output)) animator.SetTrigger(triggerName);
    }
}

} // namespace Reaktion
