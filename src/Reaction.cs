using UnityEngine;

/// <summary>
/// One step of a ReactionCollection. Init prepares it through the subclass's SpecificInit, and React
/// carries it out through ImmediateReaction.
/// </summary>
public abstract class Reaction : ScriptableObject
{
    public void Init()
    {
        SpecificInit();
    }

    protected virtual void SpecificInit()
    {
    }

    public void React(MonoBehaviour monoBehaviour)
    {
        ImmediateReaction();
    }

    protected abstract void ImmediateReaction();
}
