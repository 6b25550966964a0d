using System.Collections;
using UnityEngine;

/// <summary>
/// A reaction that waits delay seconds, on the MonoBehaviour that runs it, before reacting. Its Init
/// and React hide Reaction's, so callers reach them through a DelayedReaction reference.
/// </summary>
public abstract class DelayedReaction : Reaction
{
    public float delay;

    protected WaitForSeconds wait;

    public new void Init()
    {
        wait = new WaitForSeconds(delay);
        SpecificInit();
    }

    public new void React(MonoBehaviour monoBehaviour)
    {
        monoBehaviour.StartCoroutine(ReactCoroutine());
    }

    protected IEnumerator ReactCoroutine()
    {
        yield return wait;
        ImmediateReaction();
    }
}
